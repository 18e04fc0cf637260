/*
 * Holds the app's shared in-memory data in static properties: citizens, tasks, police officers,
 * hold records and the logged-in officer. LoadCacheAsync first restores hold records from their
 * own file. It then either fills the lists from the database and writes them to the local JSON
 * cache, or, with no connection, reads them back from that cache. The lookup and login methods
 * scan these lists, so a load must have run before they are called.
 */
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using TALVOLIN.Database;
using TALVOLIN.Database.Instances;
using TALVOLIN.Enums;
using TALVOLIN.Instances;
using TALVOLIN.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TALVOLIN.Utils;

public class CacheUtils
{
    // -- ATRIBUTY -- 
    public static List<CitizenInstance> Citizens { get; set; }
    public static List<TaskInstance> Tasks { get; set; }
    /// <summary>
    /// Team 1 gets the whole Tasks list unfiltered. Any other team gets only tasks that are not
    /// done and whose decoded team flags are true at index Team - 1; for Team 3, the flag at index
    /// 2 decides.
    /// </summary>
    public static List<TaskInstance> TeamTasks
    {
        get
        {
            if (LoggedPoliceman.Team - 1 == 0) { return Tasks; }

            List<TaskInstance> sort = new List<TaskInstance>();
            foreach (TaskInstance task in Tasks)
            {
                if (task.DecalculateTeamNumerator(task.TeamNumerator)[LoggedPoliceman.Team - 1] && !task.Done)
                {
                    sort.Add(task);
                }
            }
            return sort;
        }
    }
    public static List<PoliceManInstance> Polices { get; set; }
    public static List<RecordInstance> Records { get; set; }
    public static PoliceManInstance LoggedPoliceman { get; set; }
    public static int RecordSaveStatus { get; set; }

    // -- METODY --
    /**
     * Načte data z databáze (případně z lokálního souboru) a uloží je do lokálních souborů aplikace
     */
    public static bool LoadCacheAsync()
    {
        // Runs every step in sequence on the calling thread. Returns true after a database refresh
        // and false after falling back to the local file. Hold records are loaded in both cases.
        LogUtils.Log(LogType.INFO, "Start loading cache async. Check for connection status");
        LoadHoldRecords();
        LogUtils.Log(LogType.INFO, "Start loading cache async. Check for connection status");

        // Without a connection the sync time is still stamped and the status shows ❌. If the local
        // read fails, the exception propagates out, because LoadCacheLocal rethrows.
        if (DatabaseUtils.GetMySqlConnection() == null)
        {
            AppShell.Model.LastSyncDate = DateTime.Now;
            AppShell.Model.LastSyncStatus = "❌";
            LogUtils.Log(LogType.WARN, "Connection not found. Loading cache from local");

            LoadCacheLocal();
            LogUtils.Log(LogType.INFO, "Cache loaded from local");
            return false;
        }

        LogUtils.Log(LogType.INFO, "Connection found. Loading citizens ..");
        // Citizens must be assigned before the missing-photo lookup below, because
        // GetIdMissingCitizenPhotos iterates CacheUtils.Citizens.
        Citizens = DatabaseUtils.GetCitizens();

        LogUtils.Log(LogType.INFO, "Citizens loaded. Loading citizens records ..");
        DatabaseUtils.LoadRecords();

        LogUtils.Log(LogType.INFO, "Citizens record loaded. Loading licenses ..");
        DatabaseUtils.LoadDrivingLicenses();
        DatabaseUtils.LoadGunLicenses();
        DatabaseUtils.LoadBusinessLicenses();

        LogUtils.Log(LogType.INFO, "Licenses loaded. Loading wanted infos ..");
        DatabaseUtils.LoadWanteds();

        LogUtils.Log(LogType.INFO, "Wanted infos loaded. Loading tasks ..");
        Tasks = DatabaseUtils.GetTasks();

        LogUtils.Log(LogType.INFO, "Tasks loaded. Loading polices..");
        Polices = DatabaseUtils.GetPolices();

        LogUtils.Log(LogType.INFO, "Polices loaded. Loading missing citizens photos ..");
        DatabaseUtils.DownloadMissingCitizensPhotos(CommonUtils.GetIdMissingCitizenPhotos());

        LogUtils.Log(LogType.INFO, "Everything loaded. Doing some post loading stuff ..");
        Tasks.ForEach(task =>
        {
            // Priority 2 and RiskantLevel 1 give "priority_level_2.png" and "riskant_level_1.png".
            // These are set before SaveCacheLocal runs.
            task.PriorityLevelIconPath = "priority_level_" + task.Priority + ".png";
            task.RiskantLevelIconPath = "riskant_level_" + task.RiskantLevel + ".png";
        });

        SaveCacheLocal();

        AppShell.Model.LastSyncDate = DateTime.Now;
        AppShell.Model.LastSyncStatus = "✅";

        LogUtils.Log(LogType.INFO, "Everything loaded and set correctly\n" + CommonUtils.APP_CACHE_FILE_PATH);
        return true;
    }

    // -- HOLD RECORDS CACHING --
    /**
     * Uloží seznam drzených záznamů lokálně v mobilu
     */
    public static void SaveHoldRecords()
    {
        try
        {
            // Overwrites the records file with the current Records list; errors are logged, not
            // thrown.
            string json = JsonConvert.SerializeObject(Records);
            File.WriteAllText(CommonUtils.RECORDS_FILE_PATH, json);
        }
        catch (Exception ex)
        {
            LogUtils.Log(LogType.ERROR, ex.Message);
        }
    }

    /**
     * Načte seznam drzených záznamů z lokálního souboru
     */
    private static void LoadHoldRecords()
    {
        try
        {
            // A missing or unparsable file leaves Records as an empty list instead of failing the
            // load.
            Records = JsonConvert.DeserializeObject<List<RecordInstance>>(System.IO.File.ReadAllText(CommonUtils.RECORDS_FILE_PATH));
        }
        catch (Exception)
        {
            Records = new List<RecordInstance>();
        }
    }
    // -- ENDOF - HOLD RECORDS CACHING --

    /**
     * Uloží data z cache do lokálního souboru
     */
    public static void SaveCacheLocal()
    {
        try
        {
            // Only Citizens, Tasks and Polices go into this file; hold records live in their own
            // file.
            string json = JsonConvert.SerializeObject(new FileCacheInstance(Citizens, Tasks, Polices));
            File.WriteAllText(CommonUtils.APP_CACHE_FILE_PATH, json);
            File.Exists(CommonUtils.APP_CACHE_FILE_PATH);
        }
        catch (Exception ex)
        {
            LogUtils.Log(LogType.ERROR, ex.Message);
        }
    }

    /**
     * Načte soubory z lokální souboru
     */
    private static void LoadCacheLocal()
    {
        try
        {
            FileCacheInstance jsonCache = JsonConvert.DeserializeObject<FileCacheInstance>(File.ReadAllText(CommonUtils.APP_CACHE_FILE_PATH));
            Citizens = jsonCache.Citizens;
            Tasks = jsonCache.Tasks;
            Polices = jsonCache.Polices;
        }
        catch (Exception ex)
        {
            // Any read or parse failure becomes a plain Exception carrying only the original
            // message.
            throw new Exception(ex.Message);
        }
    }

    public static CitizenInstance GetCitizenById(int id)
    {
        // Linear scan; the first citizen with this ID wins, and null means no match.
        foreach (CitizenInstance citizen in Citizens)
        {
            if (citizen.ID == id) { return citizen; }
        }
        return null;
    }

    public static CitizenInstance GetCitizenByRegCode(string regCode)
    {
        foreach (CitizenInstance citizen in Citizens)
        {
            // Case-sensitive exact match on the registration code; returns null when none matches.
            if (citizen.RegistrationCode.Equals(regCode)) { return citizen; }
        }
        return null;
    }

    public static bool Successlogin(bool useRegCode, string login)
    {
        // Compares login with each officer's ID as text, or with the registration code when
        // useRegCode is true. The first match is stored in both LoggedPoliceman and
        // AppShell.Model.Police. Without a match both stay unchanged and the method returns false.
        foreach(PoliceManInstance police in Polices)
        {
            if (!useRegCode)
            {
                if (!police.ID.ToString().Equals(login))
                    continue;
            }
            else
            {
                if (!police.RegistrationCode.Equals(login))
                    continue;
            }
            
            AppShell.Model.Police = LoggedPoliceman = police;
            return true;
        }
        return false;
    }
}
