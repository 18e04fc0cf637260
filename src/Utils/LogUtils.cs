/*
 * Appends one formatted line per call to TALVOLIN.log. The caller's file, member and line number
 * are filled in by the compiler attributes.
 */
using TALVOLIN.Enums;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TALVOLIN.Utils;

public class LogUtils
{
    private static StreamWriter writer;

    public static void LogClassInitialize()
    {
        writer = null;
    }

    /**
     * Sestaví řádek systémového logu
     */
    public static void Log(
        LogType type,
        string content,
        [CallerLineNumber] int lineNumber = 0,
        [CallerMemberName] string caller = "null",
        [CallerFilePath] string file = "null")
    {
        // Keeps only the text after the last backslash of the caller path; with no backslash, -1 +
        // 1 gives index 0 and the whole path.
        Save($"\n[{DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss")}] ({type}) {file.Substring(file.LastIndexOf('\\') + 1)}:{caller}:{lineNumber} » {content}");
    }

    private static void Save(string line)
    {
        // The file is opened in append mode and closed again on every call, so no handle stays
        // open between entries.
        writer = new StreamWriter("TALVOLIN.log", true);
        writer.Write(line);
        writer.Flush();
        writer.Close();
        writer = null;
    }
}
