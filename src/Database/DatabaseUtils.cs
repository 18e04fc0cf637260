using System;
using System.Collections.Generic;
using MySqlConnector;
using TALVOLIN.Database.Instances;
using TALVOLIN.Enums;
using TALVOLIN.Utils;

namespace TALVOLIN.Database
{
    /// <summary>
    /// Static data access layer; every method shares one cached connection, so calls must not
    /// overlap while a reader is still open on it.
    /// </summary>
    public class DatabaseUtils
    {
        /// <summary>
        /// Created lazily on first call and reused for the whole app lifetime.
        /// </summary>
        private static MySqlConnection conn;

        public static MySqlConnection GetMySqlConnection()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Try to get database connection");

            // On first use a failed open returns null, but conn stays assigned, so the next call
            // takes the Ping branch instead of building a new connection.
            if (conn == null)
            {
                LogUtils.Log(LogType.INFO, "Connection is null");

                // The inline connection string is the default; TALVOLIN_DB, when set, holds a whole
                // connection string that takes its place.
                string connStr = Environment.GetEnvironmentVariable("TALVOLIN_DB") ?? "server=203.0.113.10;user=<DB_USER>;pwd=<DB_PASSWORD>;database=talvolin_db;SslMode=VerifyFull";

                LogUtils.Log(LogType.INFO, "Trying establish database connection");

                conn = new MySqlConnection(connStr);

                try
                {
                    // Open MySQL connection
                    conn.Open();

                    LogUtils.Log(LogType.INFO, "MySQL connection successfully connected");

                    return conn;
                }
                catch (Exception ex)
                {
                    // If error occur during conn, return null
                    LogUtils.Log(LogType.FATAL, "MySQL connection unsuccessfully connected. Error: " + ex.Message);
                    
                    // Callers pass this straight into MySqlCommand, so a null here surfaces later
                    // as an exception when the command executes.
                    return null;
                }
            }
            else
            {
                // Test if connection is still opened
                if (conn.Ping())
                {
                    LogUtils.Log(LogType.INFO, "Connection is already open. Return established connection");

                    // Return already established connection
                    return conn;
                } else
                {
                    // A failed reopen returns null, as a failed first open does.
                    LogUtils.Log(LogType.INFO, "Connection is closed. Reopen and return established connection");

                    try
                    {
                        // Reopen connection
                        conn.Open();

                        // Return already established connection
                        return conn;
                    }
                    catch (Exception ex)
                    {
                        LogUtils.Log(LogType.FATAL, "MySQL connection unsuccessfully reopened. Error: " + ex.Message);
                        return null;
                    }
                }
            }
        }

        public static List<TaskInstance> GetTasks()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading tasks list ..");

            // Create New list
            List<TaskInstance> tasks = new List<TaskInstance>();

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM Task WHERE Done=0;", GetMySqlConnection());
            // The reader holds the shared connection until Close; another query started before
            // that would fail.
            MySqlDataReader cmdQuery = cmd.ExecuteReader();

            while (cmdQuery.Read())
            {
                // Column positions follow the Task table order because the query uses SELECT *, so
                // a schema column change shifts every index.
                TaskInstance newTask = new TaskInstance(
                    cmdQuery.GetInt32(0), // ID
                    cmdQuery.GetString(1), // Name
                    cmdQuery.GetString(2), // Description
                    cmdQuery.GetString(3), // Location
                    cmdQuery.GetInt32(4), // RiskantLevel
                    cmdQuery.GetInt32(5), // Priority
                    cmdQuery.GetInt32(6), // TeamNumerator
                    cmdQuery.GetDateTime(7), // CreateDate
                    cmdQuery.GetBoolean(8) // Done
                );

                // And add task into array
                tasks.Add(newTask);
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {tasks.Count} tasks");

            return tasks;
        }

        /// <summary>
        /// Returns citizens without photo, licences, records or wanted data; the Load methods fill
        /// those in afterwards through CacheUtils.
        /// </summary>
        public static List<CitizenInstance> GetCitizens()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading citizens list ..");

            // Create New list
            List<CitizenInstance> citizens = new List<CitizenInstance>();

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlCommand cmd = new MySqlCommand("SELECT ID,Firstname,Lastname,RegistrationCode,CitizenShip FROM Citizen;", GetMySqlConnection());
            MySqlDataReader cmdQuery = cmd.ExecuteReader();

            while (cmdQuery.Read())
            {
                // Indexes 4 and 3 are swapped on purpose to match the constructor order of
                // CitizenShip before RegistrationCode.
                CitizenInstance newCitizen = new CitizenInstance(
                    cmdQuery.GetInt32(0), // ID
                    cmdQuery.GetString(1), // Firstname
                    cmdQuery.GetString(2), // Lastname
                    cmdQuery.GetString(4), // CitizenShip
                    cmdQuery.GetString(3), // RegistrationCode
                    null // Photo
                );

                // The constructor already creates an empty list, so this only replaces it with
                // another empty one.
                newCitizen.Records = new List<RecordInstance>();

                // And add citizen into list
                citizens.Add(newCitizen);
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {citizens.Count} police man");

            return citizens;
        }

        /// <summary>
        /// Only RecordType, CreateDate, Description, Solution, CitizenID and PoliceManID are
        /// written; ID is left to the database.
        /// </summary>
        public static void AddCitizenRecord(RecordInstance record)
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Add record by QR");

            // Insert citizen's record
            MySqlCommand cmd = new MySqlCommand(
                "INSERT INTO Record(RecordType, CreateDate, Description, Solution, CitizenID, PoliceManID) " +
                "VALUES(@RecordType, @CreateDate, @Description, @Solution, @CitizenID, @PoliceManID);",
                GetMySqlConnection());
            cmd.Parameters.AddWithValue("@RecordType", record.RecordType);
            // Date is sent as formatted text, so seconds are kept and fractions of a second are
            // dropped.
            cmd.Parameters.AddWithValue("@CreateDate", record.CreateDate.ToString("yyyy-MM-dd HH:mm:ss"));
            // Null text fields are stored as empty strings, never as NULL.
            cmd.Parameters.AddWithValue("@Description", record.Description ?? "");
            cmd.Parameters.AddWithValue("@Solution", record.Solution ?? "");
            cmd.Parameters.AddWithValue("@CitizenID", record.CitizenID);
            cmd.Parameters.AddWithValue("@PoliceManID", record.PoliceManID);
            cmd.ExecuteNonQuery();

            // Debugging log
            LogUtils.Log(LogType.INFO, "Successfully added record by QR");
        }

        /// <summary>
        /// Fetches photos only for the given IDs and writes each to a local file; citizens without
        /// a photo in the database are skipped.
        /// </summary>
        public static void DownloadMissingCitizensPhotos(List<int> missingIds)
        {

            string commandPart = "SELECT ID,Photo FROM Citizen WHERE (";

            // Debugging log
            LogUtils.Log(LogType.INFO, "Downloading missing photos of citizens..");

            // An empty list would leave the query as "WHERE ()", so this exits before building it.
            if (missingIds.Count == 0)
            {
                // Debug
                LogUtils.Log(LogType.INFO, "No citizens photo are missing");
                
                return;
            }

            // Build condition for every missing ID
            foreach (int id in missingIds)
            {
                // IDs are ints, so interpolating them into the SQL text cannot inject other text.
                commandPart += $"ID={id} OR ";
            }

            // Removes the trailing " OR " (4 characters); for IDs 3 and 7 this gives "ID=3 OR
            // ID=7".
            commandPart = commandPart.Substring(0, commandPart.Length - 4);

            commandPart += ") AND Photo IS NOT NULL;";

            // Create new query and store it as an MySqlDataReader (objekt)
            int citizensWithPhotoAmount = 0;
            MySqlDataReader cmdQuery = new MySqlCommand(commandPart, GetMySqlConnection()).ExecuteReader();
            while (cmdQuery.Read())
            {
                // SaveImage never overwrites an existing file, so a changed photo is not refreshed
                // here.
                CitizenInstance.SaveImage(cmdQuery.GetInt32(0), cmdQuery.GetString(1));

                // Debugging
                citizensWithPhotoAmount++;
            }
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully downloaded {citizensWithPhotoAmount} citizens photo");
        }

        /// <summary>
        /// Attaches records to citizens already in the cache, so citizens must be loaded first;
        /// records of uncached citizens are dropped.
        /// </summary>
        public static void LoadRecords()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading records and storing in citizen list instance");

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlDataReader cmdQuery = new MySqlCommand("SELECT Record.ID,Record.RecordType,Record.CreateDate,Record.Description,Record.Solution,Record.CitizenID,PoliceMan.Fullname FROM Record INNER JOIN PoliceMan ON Record.PoliceManID=PoliceMan.ID", GetMySqlConnection()).ExecuteReader();

            // Debug variables
            int recordsAmount = 0;

            while (cmdQuery.Read())
            {
                // Column 5 is Record.CitizenID in the explicit select list.
                CitizenInstance c = CacheUtils.GetCitizenById(cmdQuery.GetInt32(5));

                if (c != null)
                {
                    // CitizenID and PoliceManID are not set on these records; only the officer's
                    // full name from the join is kept.
                    c.Records.Add(new RecordInstance(
                            cmdQuery.GetInt32(0), // ID
                            cmdQuery.GetInt32(1), // RecordType
                            cmdQuery.GetDateTime(2), // CreateDate
                            cmdQuery.GetString(3), // Description
                            cmdQuery.GetString(4), // Solution
                            cmdQuery.GetString(6) // PoliceManFullname
                        ));
                    // Counts only records that were attached, not all rows read.
                    recordsAmount++;
                }
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {recordsAmount} records");
        }

        /// <summary>
        /// Requires the citizen cache; column 3 of DrivingLicense is taken as the citizen ID.
        /// </summary>
        public static void LoadDrivingLicenses()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading driving licenses");

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlDataReader cmdQuery = new MySqlCommand("SELECT * FROM DrivingLicense;", GetMySqlConnection()).ExecuteReader();
            
            // Debug variables
            int licenseAmount = 0;

            while (cmdQuery.Read())
            {
                CitizenInstance c = CacheUtils.GetCitizenById(cmdQuery.GetInt32(3));

                if (c != null)
                {
                    // A citizen with several rows keeps only the last one read.
                    c.DrivingLicense = new DrivingLicense(
                            cmdQuery.GetInt32(0), // ID
                            cmdQuery.GetInt32(1), // LicenseType
                            cmdQuery.GetDateTime(2) // CreateDate
                        );
                    licenseAmount++;
                }
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {licenseAmount} driving license");
        }

        /// <summary>
        /// Same pattern as driving licences: needs cached citizens, keeps the last row per citizen.
        /// </summary>
        public static void LoadGunLicenses()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading gun licenses");

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlDataReader cmdQuery = new MySqlCommand("SELECT * FROM GunLicense;", GetMySqlConnection()).ExecuteReader();

            // Debug variables
            int licenseAmount = 0;

            while (cmdQuery.Read())
            {
                CitizenInstance c = CacheUtils.GetCitizenById(cmdQuery.GetInt32(3));

                if (c != null)
                {
                    c.GunLicense = new GunLicenseInstance(
                            cmdQuery.GetInt32(0), // ID
                            cmdQuery.GetInt32(1), // LicenseType
                            cmdQuery.GetDateTime(2) // CreateDate
                        );
                    licenseAmount++;
                }
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {licenseAmount} gun license");
        }

        /// <summary>
        /// Same pattern; Type here is a string rather than a flag number.
        /// </summary>
        public static void LoadBusinessLicenses()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading business licenses");

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlDataReader cmdQuery = new MySqlCommand("SELECT * FROM BusinessLicense;", GetMySqlConnection()).ExecuteReader();
            
            // Debug variables
            int licenseAmount = 0;

            while (cmdQuery.Read())
            {
                CitizenInstance c = CacheUtils.GetCitizenById(cmdQuery.GetInt32(3));

                if (c != null)
                {
                    c.BusinessLicense = new BusinessLicense(
                            cmdQuery.GetInt32(0), // ID
                            cmdQuery.GetString(1), // Type
                            cmdQuery.GetDateTime(2) // CreateDate
                        );
                    licenseAmount++;
                }
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {licenseAmount} business license");
        }

        /// <summary>
        /// Loads every unsolved wanted notice, newest first, so each citizen keeps their newest one.
        /// </summary>
        public static void LoadWanteds()
        {
            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading wanteds");

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlDataReader cmdQuery = new MySqlCommand("SELECT * FROM Wanted WHERE Solved=0 ORDER BY CreateDate DESC;", GetMySqlConnection()).ExecuteReader();

            // Debug variables
            int wantedAmount = 0;

            while (cmdQuery.Read())
            {
                CitizenInstance c = CacheUtils.GetCitizenById(cmdQuery.GetInt32(5));

                if (c != null)
                {
                    c.Wanted ??= new WantedInstance(
                            cmdQuery.GetInt32(0), // ID
                            cmdQuery.GetString(1), // Reason
                            cmdQuery.GetDateTime(2), // CreateDate
                            cmdQuery.GetInt32(3), // RiskantLevel
                            cmdQuery.GetBoolean(4) // Solved

                        );
                    wantedAmount++;
                }
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {wantedAmount} wanteds");
        }

        /// <summary>
        /// Returns the officers in a new list; CacheUtils.Polices is reset to an empty list and is
        /// not filled here.
        /// </summary>
        public static List<PoliceManInstance> GetPolices()
        {
            List<PoliceManInstance> polices = new List<PoliceManInstance>();

            // Debugging log
            LogUtils.Log(LogType.INFO, "Loading polices");

            // Create new query and store it as an MySqlDataReader (objekt)
            MySqlDataReader cmdQuery = new MySqlCommand("SELECT * FROM PoliceMan;", GetMySqlConnection()).ExecuteReader();

            // Initialize array
            CacheUtils.Polices = new List<PoliceManInstance>();

            while (cmdQuery.Read())
            {
                PoliceManInstance newPoliceMan = new PoliceManInstance(
                    cmdQuery.GetInt32(0), // ID
                    cmdQuery.GetString(1), // Fullname
                    cmdQuery.GetInt32(2), // Team
                    cmdQuery.GetString(3) // RegistrationCode
                );

                // And add police man into list
                polices.Add(newPoliceMan);
            }

            // Close reader
            cmdQuery.Close();

            // Debugging log
            LogUtils.Log(LogType.INFO, $"Successfully loaded {polices.Count} polices");

            return polices;
        }
    }
}
