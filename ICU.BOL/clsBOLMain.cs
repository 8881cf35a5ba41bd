/*
 * Keeps a display's configuration in two text files under Utils.MainPath and mirrors its restart
 * settings in the CMS_Screens table; it also checks software versions, supplies string helpers and
 * writes log files. Config's constructor picks a source: updConfig.txt if it exists
 * (pipe-separated, UTF-16); otherwise Config.txt, imported after Utils.CheckConfig accepts it;
 * otherwise it only sets NoConfig. Either load path re-reads the restart flags from CMS_Screens
 * and calls SaveConfigFile, which rewrites updConfig.txt and writes those flags back to the table.
 * ICSoftwareVersion compares a local version string with a row in the update-software table and
 * returns a new result object. Log appends text blocks and moves oversized logs into ICLogFiles.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ICU.DAL;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace ICU.BOL
{
    /// <summary>
    /// Most failures are reported through Message, NoConfig and HasError rather than thrown, but
    /// the file writes in SaveDisplayConfig and SaveConfigFile can still throw to the caller.
    /// </summary>
    public class Config
    {
        public int ScreenID { get; set; }
        public string DisplayName { get; set; }
        public string SerialNo { get; set; }
        public int CustomerID { get; set; }
        public string DisplayVersion { get; set; }
        public int DelaySeconds { get; set; }
        public bool RestartPC { get; set; }
        /// <summary>
        /// When loaded from updConfig.txt, the exact text "none" in field 1 turns RestartPC off and
        /// sets this to "06:00".
        /// </summary>
        public string RestartPCTime { get; set; }
        public bool RestartApp { get; set; }
        /// <summary>
        /// When loaded from updConfig.txt, the exact text "false" in field 2 turns RestartApp off
        /// and sets this to "06:30".
        /// </summary>
        public string RestartAppTime { get; set; }
        public bool UseAlternative { get; set; }
        public string Message { get; set; }
        public bool NoConfig { get; set; }
        public bool HasError { get; set; }
        public bool ForceRestartPC { get; set; }
        public bool ForceRestartApp { get; set; }
        public bool ForceAppUpdate { get; set; }

        /// <summary>
        /// The checks run in order and stop at the first missing value, so only one problem is put
        /// in Message. A zero ScreenID is rejected before an empty DisplayName.
        /// </summary>
        public bool SaveDisplayConfig() //config.txt
        {
            if (ScreenID == 0)
            {
                Message = "Screen ID not set";
                return false;
            }
            else if (string.IsNullOrEmpty(DisplayName))
            {
                Message = "Display Name not set";
                return false;
            }
            else if (string.IsNullOrEmpty(SerialNo))
            {
                Message = "Serial-number not set";
                return false;
            }
            else if (CustomerID == 0)
            {
                Message = "Customer ID not set";
                return false;
            }
            string urlAndDB = GetURLandDB(CustomerID);
            // Only null, which GetURLandDB returns when its query throws, stops the save. An
            // unknown customer gives "" and the file is still written with an empty URL part.
            if (urlAndDB == null)
            {
                Message = "Customer config not read";
                return false;
            }
            //normal Config Decrypted Format
            string unenccfg = ScreenID.ToString() + "|" + DisplayName + "|" + SerialNo + "|" + CustomerID.ToString() + "|" + urlAndDB + "|" + GetDefaultDesignID(ScreenID).ToString();

            // For example, screen 5, name "Lobby", serial "A1" and customer 3 give
            // "5|Lobby|A1|3|<url>|<connection string>|<design id>". That is seven fields, because
            // GetURLandDB's result has its own "|"; readers use only the first four. The Base64
            // text is plain ASCII, so writing it with WriteAllText's default encoding and reading
            // it with Encoding.Default agree.
            File.WriteAllText(Utils.MainPath + @"\Config.txt", unenccfg.Encrypt());
            return true;
        }

        /// <summary>
        /// Field order is version=, PC time, app time, MainPath, name, ScreenID, delay,
        /// UseAlternative. This matches the indexes the constructor reads, which needs at least six
        /// fields.
        /// </summary>
        public bool SaveConfigFile()
        {
            //multiUpdate
            File.WriteAllText(Utils.MainPath + @"\updConfig.txt","version=" + DisplayVersion + "|" 
                + RestartPCTime + "|"
                + RestartAppTime + "|" + Utils.MainPath + "|" 
                + DisplayName + "|" 
                + ScreenID + "|" 
                + DelaySeconds.ToString() + "|" + UseAlternative.ToString(), System.Text.Encoding.Unicode);

            // The file is rewritten before this update runs, so a false return from the database
            // still leaves updConfig.txt changed.
            return Db.RunSQLCommands(@"UPDATE CMS_Screens SET RestartPC=@respc, RestartApp=@resapp, RestartAppTime=@apptime, RestartPCTime=@pctime WHERE Id=@id;",
                new SqlParameter("@respc", RestartPC),
                new SqlParameter("@resapp", RestartApp),
                new SqlParameter("@apptime", RestartAppTime),
                new SqlParameter("@pctime", RestartPCTime),
                new SqlParameter("@id", ScreenID));
        }

        /// <summary>
        /// Reads fields 0, 1 and 3 of Config.txt but not the serial number. When the screen row
        /// exists, it resets the version, delay and alternative settings to fixed values and saves
        /// them. Returns this, so the constructor calls it only for its side effects. A short field
        /// array, invalid Base64 or a database error all end in the catch.
        /// </summary>
        public Config ImportFromDisplayConfig()
        {
            try
            {
                if (File.Exists(Utils.MainPath + @"\Config.txt"))
                {
                    using (StreamReader reader = new StreamReader(Utils.MainPath + @"\Config.txt", System.Text.Encoding.Default))
                    {
                        var fileString = reader.ReadToEnd().Decrypt().Split('|');
                        DisplayName = fileString[1];
                        ScreenID = fileString[0].ToInt();
                        CustomerID = fileString[3].ToInt();
                    }
                    if (ScreenID != 0)
                    {
                        var dt = Db.RunSQLGet(@"SELECT * FROM CMS_Screens WHERE Id=@id;", new SqlParameter("@id", ScreenID));

                        if (dt.Rows.Count > 0)
                        {
                            //New UPdates
                            RestartPC = dt.Rows[0]["RestartPC"].ToString().ToBool();
                            RestartApp = dt.Rows[0]["RestartApp"].ToString().ToBool();
                            // With the flag off, the table's time is ignored and "02:00" is kept.
                            // SaveConfigFile then writes "02:00" back to the row.
                            RestartAppTime = RestartApp ? dt.Rows[0]["RestartAppTime"].ToString() : "02:00";
                            RestartPCTime = RestartPC ? dt.Rows[0]["RestartPCTime"].ToString() : "02:00";
                            // This replaces the "1.8" the constructor set just before the call, so
                            // updConfig.txt starts with "version=1.0".
                            DisplayVersion = "1.0";
                            DelaySeconds = 0;
                            UseAlternative = false;

                            SaveConfigFile();
                        }
                    }
                    // Cleared even when ScreenID is 0 or no row was found, as long as the file
                    // parsed.
                    NoConfig = false;
                    HasError = false;
                    return this;
                }
                else
                {
                    //No config.exist if prev version < 1.8.0 (pre ic updates formatting)
                    NoConfig = true;
                    HasError = false;
                    return this;
                }
            }
            catch (Exception exc)
            {
                HasError = true;
                Message = exc.Message;
                return this;
            }
        }

        /// <summary>
        /// The Force flags always start false and are filled only by UpdateChanges.
        /// </summary>
        public Config() //constructor
        {
            ForceRestartPC = false;
            ForceAppUpdate = false;
            ForceRestartApp = false;
            string file = Utils.MainPath + @"\updConfig.txt";

            if (File.Exists(file))
            {
                //multiupdate version
                try
                {
                    using (StreamReader reader = new StreamReader(file, System.Text.Encoding.Unicode))
                    {
                        // Fields 0 to 5 must exist; a shorter file throws IndexOutOfRangeException
                        // into the catch below.
                        var fileString = reader.ReadToEnd().Split('|');
                        // Strips the "version=" prefix that SaveConfigFile writes, leaving just
                        // the number.
                        DisplayVersion = fileString[0].Replace("version=", "");
                        DisplayName = fileString[4];
                        ScreenID = fileString[5].ToInt();
                        // Shorter files are accepted. For example,
                        // "version=1.0|none|false|<path>|Lobby|5" has six fields and gives
                        // UseAlternative false and DelaySeconds 0. A file with more than eight
                        // fields still gets a delay but not UseAlternative.
                        if (fileString.Length == 8)
                        {
                            UseAlternative = fileString[7].ToBool();

                        }
                        else
                        {
                            UseAlternative = false;
                        }
                        if (fileString.Length >= 7)
                        {
                            DelaySeconds = fileString[6].ToInt();
                        }
                        else
                        {
                            DelaySeconds = 0;
                        }

                        // The comparison is exact and case-sensitive, so "None" is taken as a
                        // time.
                        if (fileString[1] != "none")
                        {
                            RestartPC = true;
                            RestartPCTime = fileString[1];
                        }
                        else
                        {
                            RestartPC = false;
                            RestartPCTime = "06:00";
                        }

                        // Same sentinel rule as above, with "false" for the application restart.
                        if (fileString[2] != "false")
                        {
                            RestartApp = true;
                            RestartAppTime = fileString[2];
                        }
                        else
                        {
                            RestartApp = false;
                            RestartAppTime = "06:30";
                        }
                    }
                    //Load config from Server database...
                    NoConfig = false;
                    HasError = false;
                    // This runs after the flags are cleared and overwrites ScreenID, DisplayName
                    // and the restart settings from Config.txt and the table. It catches its own
                    // exceptions and sets NoConfig true when Config.txt is missing, so the flags
                    // seen afterwards are its own.
                    LoadFromDisplayConfig();


                }
                catch (Exception exc)
                {
                    // Only this path keeps the inner exception and stack trace in Message; the
                    // other catches keep just exc.Message.
                    Message = exc.Message + Environment.NewLine + exc.InnerException + Environment.NewLine + exc.StackTrace;

                    NoConfig = false;
                    HasError = true;

                    return;
                }

            }    
            else
            {
                //Pre Updatev1.8

                if (File.Exists(Utils.MainPath + "\\Config.txt"))
                {
                    // Set before the import, which replaces it with "1.0" when the screen row is
                    // found.
                    DisplayVersion = "1.8";
                    if (Utils.CheckConfig("Config.txt"))
                    {
                        // Its return value is ignored; the outcome is seen only through this
                        // object's flags.
                        ImportFromDisplayConfig();
                    }
                    else
                    {
                        HasError = false;
                        NoConfig = true;
                    }

                }
                //No config file
                else
                {
                    

                    HasError = false;
                    NoConfig = true;
                    DisplayVersion = "1.8";

                }
            }
        }
        #region STATIC methods
        /// <summary>
        /// Returns one of three things: "SiteURL|connection string" when the row exists, "" when it
        /// does not, and null when the query throws. The four connection values are stored as
        /// Base64 of ASCII text.
        /// </summary>
        public static string GetURLandDB(int CID)
        {
            try
            {
                var dt = Db.RunSQLGet(@"SELECT SiteURL, DBServer, DBUsr, DBPass, InitDB FROM CMS_CustomerConfig WHERE CustomerID=@id;", new SqlParameter("@id", CID));

                if (dt.Rows.Count > 0)
                {
                    // For example, decoded values "srv", "cms", "u" and "p" give "Data
                    // Source=srv;Initial Catalog=cms;User ID=u;Password=p".
                    string DB = @"Data Source=" + dt.Rows[0]["DBServer"].ToString().DecryptASCII() + @";Initial Catalog=" + dt.Rows[0]["InitDB"].ToString().DecryptASCII() + @";User ID=" + dt.Rows[0]["DBUsr"].ToString().DecryptASCII() + @";Password=" + dt.Rows[0]["DBPass"].ToString().DecryptASCII();
                    return dt.Rows[0]["SiteURL"].ToString() + "|" + DB;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// 0 stands for both "serial not listed" and "query failed", and it is the same value
        /// SaveDisplayConfig rejects as unset.
        /// </summary>
        public static int GetCustomerID(string serial)
        {
            try
            {
                var dt = Db.RunSQLGet(@"SELECT CustomerID FROM CMS_SerialList WHERE SerialNo=@sn;", new SqlParameter("@sn", serial));

                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["CustomerID"].ToString().ToInt();
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the text "0" when there is no row or the query fails; a NULL column gives ""
        /// instead.
        /// </summary>
        public static string GetDefaultDesignID(int ScreenID)
        {
            try
            {
                var dt = Db.RunSQLGet(@"SELECT DefaultDesignID FROM CMS_Screens WHERE Id=@ScreenID;", new SqlParameter("@ScreenID", ScreenID));

                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["DefaultDesignID"].ToString();
                }
                else
                {
                    return "0";
                }
            }
            catch
            {
                return "0";
            }
        }

        #endregion

        /// <summary>
        /// Meant for repeated polling. The three Force flags are always refreshed, but the file and
        /// table are rewritten only when a restart flag or time differs from the values in memory.
        /// Unlike the loaders, times are taken as stored even when their flag is off. Errors are
        /// logged and set HasError without being thrown.
        /// </summary>
        public void UpdateChanges()
        {
            try
            {
                var dt = Db.RunSQLGet(@"SELECT RestartPC, RestartApp, ForceRestartPC, ForceRestartApp, RestartAppTime, 
                    RestartPCTime, ForceAppUpdate FROM CMS_Screens WHERE Id=@id;", new SqlParameter("@id", ScreenID));

                if (dt.Rows.Count > 0)
                {
                    bool respc = dt.Rows[0]["RestartPC"].ToString().ToBool();
                    bool resapp = dt.Rows[0]["RestartApp"].ToString().ToBool();
                    ForceRestartPC = dt.Rows[0]["ForceRestartPC"].ToString().ToBool();
                    ForceRestartApp = dt.Rows[0]["ForceRestartApp"].ToString().ToBool();
                    ForceAppUpdate = dt.Rows[0]["ForceAppUpdate"].ToString().ToBool();
                    string apptime = dt.Rows[0]["RestartAppTime"].ToString();
                    string pctime = dt.Rows[0]["RestartPCTime"].ToString();

                    if (RestartPC != respc ||
                        RestartApp != resapp ||
                        RestartAppTime != apptime ||
                        RestartPCTime != pctime)
                    {
                        RestartPC = respc;
                        RestartApp = resapp;
                        RestartAppTime = apptime;
                        RestartPCTime = pctime;
                        // This writes the same values just read back to CMS_Screens, along with
                        // rewriting updConfig.txt.
                        SaveConfigFile();
                    }
                }
            }
            catch (Exception exc)
            {
                HasError = true;
                Message = exc.Message;
                Log.ErrorLog("", "", "", exc.Message + Environment.NewLine + exc.InnerException + Environment.NewLine + exc.StackTrace);
            }
        }

        /// <summary>
        /// Works from the in-memory flags of the last UpdateChanges and clears only the table
        /// columns, not these properties. Branch priority: app only, then PC (which clears both
        /// restarts), then app update. If ForceRestartPC and ForceAppUpdate are both set,
        /// ForceAppUpdate stays set in the table. Returns true when nothing is forced.
        /// </summary>
        public bool ResetForcedStatus()
        {
            //If only restart application is forced...
            if (ForceRestartApp && !ForceRestartPC)
            {
                return Db.RunSQLCommands(@"UPDATE CMS_Screens SET ForceRestartApp=@fapp WHERE Id=@id;",
                    new SqlParameter("@fapp", false),
                    new SqlParameter("@id", ScreenID));
            }
            else if (ForceRestartPC)
            {
                return Db.RunSQLCommands(@"UPDATE CMS_Screens SET ForceRestartPC=@fpc, ForceRestartApp=@fapp WHERE Id=@id;",
                    new SqlParameter("@fpc", false),
                    new SqlParameter("@fapp", false),
                    new SqlParameter("@id", ScreenID));
            }
            else if (ForceAppUpdate)
            {
                return Db.RunSQLCommands(@"UPDATE CMS_Screens SET ForceAppUpdate=@fpc WHERE Id=@id;",
                    new SqlParameter("@fpc", false),
                    new SqlParameter("@id", ScreenID));
            }
            else
            {
                return true;
            }


        }

        /// <summary>
        /// Unlike ImportFromDisplayConfig, it also reads SerialNo and leaves DisplayVersion,
        /// DelaySeconds and UseAlternative as loaded from updConfig.txt, so SaveConfigFile writes
        /// them back unchanged. Any exception sets HasError and is not rethrown.
        /// </summary>
        public void LoadFromDisplayConfig()
        {
            try
            {
                if (File.Exists(Utils.MainPath + @"\Config.txt"))
                {
                    using (StreamReader reader = new StreamReader(Utils.MainPath + @"\Config.txt", System.Text.Encoding.Default))
                    {
                        var fileString = reader.ReadToEnd().Decrypt().Split('|');
                        ScreenID = fileString[0].ToInt();
                        DisplayName = fileString[1];
                        SerialNo = fileString[2];
                        CustomerID = fileString[3].ToInt();
                   }
                    
                    if (ScreenID != 0)
                    {
                        var dt = Db.RunSQLGet(@"SELECT * FROM CMS_Screens WHERE Id=@id;", new SqlParameter("@id", ScreenID));

                        if (dt.Rows.Count > 0)
                        {
                            //New UPdates
                            RestartPC = dt.Rows[0]["RestartPC"].ToString().ToBool();
                            RestartApp = dt.Rows[0]["RestartApp"].ToString().ToBool();
                            // Same "02:00" default for a flag that is off as in
                            // ImportFromDisplayConfig.
                            RestartAppTime = RestartApp ? dt.Rows[0]["RestartAppTime"].ToString() : "02:00";
                            RestartPCTime = RestartPC ? dt.Rows[0]["RestartPCTime"].ToString() : "02:00";

                            SaveConfigFile();
                        }
                    }

                    NoConfig = false;
                    HasError = false;
                   
                }
                else
                {
                    //No config.exist if prev version < 1.8.0 (pre ic updates formatting)
                    NoConfig = true;
                    HasError = false;
                    
                }
            }
            catch (Exception exc)
            {
                HasError = true;
                Message = exc.Message;
                
            }
        }
    }

    /// <summary>
    /// The check methods return new instances as their results rather than filling in this one.
    /// </summary>
    public class ICSoftwareVersion
    {
        public string CurrentVersion { get; set; }
        public string Message { get; set; }
        public bool EnableUpdate { get; set; }
        public int DownloadStep { get; set; }

        /// <summary>
        /// Check Version of the ICDisplay application
        /// </summary>
        public ICSoftwareVersion CheckDisplay(string CurrentRegisteredVersion)
        {
            DownloadStep = 0;

            try
            {
                // An empty string falls back to "1.8.0". A null or malformed string makes the
                // Version constructor throw, and the method then returns null. Because
                // GetDisplayVersion falls back to its argument, a missing row or a failed query
                // compares equal and reports up to date.
                Version regVersion = new Version(CurrentRegisteredVersion != "" ? CurrentRegisteredVersion : "1.8.0");
                Version newestVersion = new Version(GetDisplayVersion(regVersion.ToString()));

                // For example, registered "1.8.0" and stored "1.9.2" compare as less than, giving
                // EnableUpdate true, CurrentVersion "1.9.2" and DownloadStep 1. Version treats a
                // missing component as lower, so "1.8" also counts as older than "1.8.0".
                if (regVersion.CompareTo(newestVersion) < 0)
                {
                    //Newer version is available - Start Update process...


                    return new ICSoftwareVersion()
                    {
                        CurrentVersion = newestVersion.ToString(),
                        Message = "New version found. Updating...",
                        EnableUpdate = true,
                        DownloadStep = 1,
                    };

                }
                else
                {
                    // Returns the caller's string as given, which can be "" even though it was
                    // compared as 1.8.0.
                    return new ICSoftwareVersion()
                    {
                        CurrentVersion = CurrentRegisteredVersion,
                        Message = "System up to date",
                        EnableUpdate = false,
                        DownloadStep = 0,
                    };

                }
            }
            catch (Exception exc)
            {
                Log.ErrorLog("From BOL", "From BOL", "From BOL", exc.Message + Environment.NewLine + exc.InnerException + Environment.NewLine + exc.StackTrace);
                // Callers must check for null, since this is the only result that does not carry a
                // message.
                return null;
            }
        }

        /// <summary>
        /// updVer.txt holds the updater's version. When it is missing, the newest version is
        /// written to it straight away, so the next call compares equal and reports up to date.
        /// </summary>
        public ICSoftwareVersion CheckUpdate()
        {
            // Custom location for updater version
            string updateVerFile = Utils.MainPath + @"\updVer.txt";

            try
            { 
                if (File.Exists(updateVerFile))
                {
                    using (StreamReader reader = new StreamReader(updateVerFile))
                    {
                        //Create Version Strings
                        Version updatedVer = new Version(reader.ReadToEnd());
                        // GetUpdateVersion falls back to "1.8.0" when there is no row, so any
                        // local version at or above that counts as current.
                        Version newestVer = new Version(GetUpdateVersion());

                        //Compare versions and check for new update
                        if (updatedVer.CompareTo(newestVer) < 0)
                        {
                            return new ICSoftwareVersion()
                            {
                                CurrentVersion = newestVer.ToString(),
                                Message = "New version found. Updating...",
                                EnableUpdate = true,
                                DownloadStep = 1
                            };
                        }
                        else
                        {
                            return new ICSoftwareVersion()
                            {
                                CurrentVersion = updatedVer.ToString(),
                                Message = "System up to date",
                                EnableUpdate = false,
                                DownloadStep = 0
                            };
                        }

                    }
                }
                else
                {
                    Version newestVer = new Version(GetUpdateVersion());
                    Log.EventLog("UpdateSoftware", "NA", "NA", "New version: " + newestVer.ToString());
                    // Written before the result is returned, so the file records the version found
                    // at detection time.
                    File.WriteAllText(updateVerFile, newestVer.ToString());
                    return new ICSoftwareVersion()
                    {
                        CurrentVersion = newestVer.ToString(),
                        Message = "New version found. Updating...",
                        EnableUpdate = true,
                        DownloadStep = 1
                    };
                }
            }
            catch (Exception exc)
            {
                Log.ErrorLog("", "", "", "GetUpdateSoftware: " + exc.Message + Environment.NewLine + exc.InnerException + Environment.NewLine + exc.StackTrace);
                return new ICSoftwareVersion()
                {
                    CurrentVersion = new Version(0, 1, 0, 0).ToString(),
                    Message = "Error accessing updVer.txt. Please try updating again.",
                    EnableUpdate = false,
                    DownloadStep = 0
                };
            }
        }

        

        /// <summary>
        /// Looks up the row whose InternalID is "ICDISP". When there is no row or the query fails,
        /// it returns the caller's version so the comparison finds no update.
        /// </summary>
        string GetDisplayVersion(string CurrentRegisteredVersion)
        {
            try
            {
                var dt = Db.RunSQLGet("SELECT SoftwareVersion FROM SolbeVio_UpdateSoftware WHERE InternalID=@softres;",
                    new SqlParameter("@softres", "ICDISP"));

                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["SoftwareVersion"].ToString();
                }
                else
                {
                    return CurrentRegisteredVersion;
                }
            }
            catch (Exception exc)
            {
                Log.ErrorLog("From BOL", "From BOL", "From BOL", exc.Message + Environment.NewLine + exc.InnerException + Environment.NewLine + exc.StackTrace);
                return CurrentRegisteredVersion;
            }

        }

        /// <summary>
        /// Looks up the row whose InternalID is "ICUPD". When there is no row or the query fails,
        /// it returns a fixed "1.8.0".
        /// </summary>
        string GetUpdateVersion()
        {
            try
            {
                var dt = Db.RunSQLGet("SELECT SoftwareVersion FROM SolbeVio_UpdateSoftware WHERE InternalID=@softres;",
                    new SqlParameter("@softres", "ICUPD"));

                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["SoftwareVersion"].ToString();
                }
                else
                {
                    return "1.8.0";
                }
            }
            catch (Exception exc)
            {
                Log.ErrorLog("From BOL", "From BOL", "From BOL", exc.Message + Environment.NewLine + exc.InnerException + Environment.NewLine + exc.StackTrace);
                return "1.8.0";
            }
        }
    }

    public static class Extensions
    {        
        /// <summary>
        /// Base64 of the UTF-16LE bytes, which Decrypt reverses. For example, "AB" has bytes 41 00
        /// 42 00 and gives "QQBCAA==".
        /// </summary>
        public static string Encrypt(this string Data)
        {
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(Data));
        }

        public static string Decrypt(this string Data)
        {
            // Text that is not valid Base64 throws FormatException, which the Config loaders turn
            // into HasError.
            var decode = Convert.FromBase64String(Data);
            return Encoding.Unicode.GetString(decode);
        }

        /// <summary>
        /// Used for values stored as Base64 of single-byte text. Any byte above 127 decodes as '?'.
        /// </summary>
        public static string DecryptASCII(this string Data)
        {
            var decode = Convert.FromBase64String(Data);
            return Encoding.ASCII.GetString(decode);
        }

        /// <summary>
        /// Returns 0 for null, empty, non-integer or out-of-range text. For example, "12" gives 12,
        /// while "12.5" and "2147483648" both give 0.
        /// </summary>
        public static int ToInt(this string value)
        {
            int myNumber = 0;
            if (!string.IsNullOrEmpty(value))
            {
                Int32.TryParse(value, out myNumber);
            }
            return myNumber;
        }

        /// <summary>
        /// Uses NumberStyles.Any with the current culture, so currency symbols, group separators
        /// and exponents are accepted. A null value converts to "" and gives false.
        /// </summary>
        public static bool IsNumeric(this object ValueToCheck)
        {
            double dResult = 0;
            return (double.TryParse(System.Convert.ToString(ValueToCheck), System.Globalization.NumberStyles.Any, null, out dResult));
        }

        /// <summary>
        /// Only "True" or "False" in any letter case count. "1" and "yes" give false, which matters
        /// because a database bit value converts to "True" or "False" through ToString.
        /// </summary>
        public static bool ToBool(this string value)
        {
            bool bVal = false;

            if (!string.IsNullOrEmpty(value))
            {
                Boolean.TryParse(value, out bVal);
            }

            return bVal;
        }
        
        /// <summary>
        /// Enum.Parse accepts a name or a number. For example, "0" gives "Sunday", while "9" is not
        /// a defined day and comes back as "9". Other text throws ArgumentException.
        /// </summary>
        public static string GetDayFromNumber(this string DayNumber)
        {
            return Enum.Parse(typeof(DayOfWeek), DayNumber).ToString();
        }
        
        /// <summary>
        /// Parses with the da-DK culture, so the day comes before the month. Empty text returns the
        /// current time, but text that fails to parse returns DateTime.MinValue, because TryParse
        /// overwrites retVal. The value must not be null.
        /// </summary>
        public static DateTime ToDateTime(this object value)
        {
            CultureInfo cultureInfo = new CultureInfo("da-DK");
            DateTime retVal = DateTime.Now;
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                DateTime.TryParse(value.ToString(), cultureInfo, DateTimeStyles.AssumeLocal, out retVal);
            }
            return retVal;
        }
    }

    /// <summary>
    /// Both log methods write the same block layout, with a timestamp in "dd-MM-yyyy HH:mm:ss"
    /// form, in UTF-16.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Does not call CheckLogFiles, so icuLogfile.txt is moved aside only when EventLog runs.
        /// Write errors here are not caught.
        /// </summary>
        public static void ErrorLog(string DisplayName, string ScreenID, string CustomerID, string LogMessage)
        {
            string logtext = "-----------------------------------------------------" + Environment.NewLine +
                "Timestamp: " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + Environment.NewLine +
                "Screen: " + DisplayName + " (ScreenID: " + ScreenID + ")" + Environment.NewLine +
                "CustomerID: " + CustomerID + Environment.NewLine +
                "Error: " + LogMessage + Environment.NewLine +
                Environment.NewLine + Environment.NewLine;

            if (!File.Exists(Utils.MainPath + @"\icuLogfile.txt"))
            {
                File.WriteAllText(Utils.MainPath + @"\icuLogfile.txt", logtext, System.Text.Encoding.Unicode);
            }
            else
            {
                File.AppendAllText(Utils.MainPath + @"\icuLogfile.txt", logtext, System.Text.Encoding.Unicode);
            }
        }

        public static void EventLog(string DisplayName, string ScreenID, string CustomerID, string LogMessage)
        {
            // CheckLogFiles always returns true, so this test never skips the logging. Its real
            // effect is moving oversized files aside first. Any exception it throws leaves this
            // method, because it runs outside the try.
            if (CheckLogFiles())
            {
                string logtext = "-----------------------------------------------------" + Environment.NewLine +
                "Timestamp: " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + Environment.NewLine +
                "Screen: " + DisplayName + " (ScreenID: " + ScreenID + ")" + Environment.NewLine +
                "CustomerID: " + CustomerID + Environment.NewLine +
                "Event: " + LogMessage + Environment.NewLine +
                Environment.NewLine + Environment.NewLine;
                try
                {
                    if (!File.Exists(Utils.MainPath + @"\icuEventLogfile.txt"))
                    {
                        File.WriteAllText(Utils.MainPath + @"\icuEventLogfile.txt", logtext, Encoding.Unicode);
                    }
                    else
                    {
                        File.AppendAllText(Utils.MainPath + @"\icuEventLogfile.txt", logtext, Encoding.Unicode);
                    }
                }
                catch
                {
                    string subPath = Path.Combine(Utils.MainPath + @"\ICLogFiles\");
                    // Uniqueness of the fallback name comes from the tick count. Random seeded
                    // with 50 gives the same first Next() value every time.
                    File.WriteAllText(subPath + "icuEventLogfile_" + DateTime.Now.Ticks + "_" + new Random(50).Next() + ".txt", logtext, Encoding.Unicode);
                }
            }
        }

        /// <summary>
        /// Creates ICLogFiles if needed, then moves each of the three logs that is over the limit.
        /// The division is integer, so a file is moved only from 513 KB up. For example, 524,800
        /// bytes gives 512 and stays, while 525,312 bytes gives 513 and is moved.
        /// </summary>
        public static bool CheckLogFiles()
        {
            // The destination names carry only minute precision. If a file with the same stamp
            // already exists in ICLogFiles, File.Move throws.
            string now = DateTime.Now.ToString("dd-MM-yy-HHmm");

            int MaxFilesize = 512; //512kb
            string subPath = Path.Combine(Utils.MainPath + @"\ICLogFiles\");
            string eventLogs = Utils.MainPath + @"\icuEventLogfile.txt";
            string errorLogs = Utils.MainPath + @"\icuLogfile.txt";
            string displayLogs = Utils.MainPath + @"\displayLogfile.txt";

            if (!Directory.Exists(subPath))
            {
                Directory.CreateDirectory(subPath);
            }

            if (File.Exists(errorLogs))
            {
                if ((new FileInfo(errorLogs).Length / 1024) > MaxFilesize)
                {
                    File.Move(errorLogs, Path.Combine(subPath + "icuLogFile_" + now + ".txt"));
                }
            }
            if (File.Exists(eventLogs))
            {
                if ((new FileInfo(eventLogs).Length/1024) > MaxFilesize)
                {
                    File.Move(eventLogs, Path.Combine(subPath + "icuEventLogfile_" + now + ".txt"));
                }
            }
            
            if (File.Exists(displayLogs))
            {
                if ((new FileInfo(displayLogs).Length / 1024) > MaxFilesize)
                {
                    File.Move(displayLogs, Path.Combine(subPath + "displayLogfile" + now + ".txt"));
                }
            }
            return true;
        }
    }
}
