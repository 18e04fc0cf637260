/*
 * Builds the local file paths the app reads and writes, lists the citizens whose photo file is not
 * on disk yet, and reports whether the device has internet access.
 */
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using TALVOLIN.Database;
using TALVOLIN.Database.Instances;
using TALVOLIN.Instances;
using TALVOLIN.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;

namespace TALVOLIN.Utils;

public class CommonUtils
{
    /// <summary>
    /// The doubled braces leave a literal {id} in the path, which callers replace; for ID 42 the
    /// file name becomes TALVOLIN-CitizenPhoto-42.txt.
    /// </summary>
    public static readonly string CITIZEN_IMAGE_FILE_PATH = $"{FileSystem.Current.AppDataDirectory}\\TALVOLIN-CitizenPhoto-{{id}}.txt";
    public static readonly string APP_CACHE_FILE_PATH = $"{FileSystem.Current.AppDataDirectory}\\TALVOLIN.json";
    public static readonly string AUTO_LOGIN_FILE_PATH = $"{FileSystem.Current.CacheDirectory}\\AUTO_LOGIN.txt";
    public static readonly string RECORDS_FILE_PATH = $"{FileSystem.Current.CacheDirectory}\\RECORDS.json";
    public static readonly string TEMP_QR_FILE_PATH = $"{FileSystem.Current.CacheDirectory}\\TEMP_QR.jpg";
    public static readonly string QR_IMAGE_FILE = "TALVOLIN-QR-{date}.png"; 
    
    /**
     * Vrací seznam ID obyvatel, u kterých chybí fotografie v lokálních souborech
     */
    public static List<int> GetIdMissingCitizenPhotos()
    {
        List<int> missing = new List<int>();

        foreach(CitizenInstance citizen in CacheUtils.Citizens)
        {
            if (!File.Exists(CITIZEN_IMAGE_FILE_PATH.Replace("{id}",citizen.ID.ToString())))
            {
                missing.Add(citizen.ID);
            }
        }
        return missing;
    }

    public static bool IsInternetAvailable()
    {
        // Only full internet access counts; any other NetworkAccess value returns false.
        if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet) 
            return true;
        
        return false;
    }
}
