/*
 * Static helpers for the display host: file locations next to the running assembly, probes for
 * network reachability and for the config file, control of the player process, running a process
 * with its output captured, and a database lookup. The probes and RestartApp catch every exception
 * and return false or the error message; RunProc_Adv, CloseProcs and Dropdown let exceptions pass
 * to the caller.
 */
using ICU.DAL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;

namespace ICU.BOL
{
    public class Utils
    {
        public static string MainPath
        {
            get
            {
                // Uses the folder of the loaded assembly rather than the current directory, so
                // RestartApp finds the player executables next to this DLL.
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        public static bool CheckConnection()
        {
            try
            {
                // The URL comes from the ConnectionCheckURL app setting, or a fixed address if
                // that is missing. The stream is opened and disposed without being read, and any
                // exception counts as no connection.
                using (var client = new WebClient())
                using (client.OpenRead(System.Configuration.ConfigurationManager.AppSettings["ConnectionCheckURL"] ?? "http://www.google.com/"))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool CheckConfig(string CheckFile = "Config.txt")
        {
            try
            {
                // A relative CheckFile is resolved against the current working directory, not
                // MainPath.
                using (var reader = new StreamReader(CheckFile))
                {
                    var result = reader.ReadToEnd();

                    // A file that holds only whitespace or a line break still counts as present;
                    // an empty or missing file gives false.
                    if (result != "" && result != null)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public static void CloseProcs(string procName)
        {
            foreach (var p in Process.GetProcessesByName(procName))
            {
                // CloseMainWindow only asks the window to close, and WaitForExit has no timeout,
                // so this call blocks until each matching process exits.
                p.CloseMainWindow();
                p.WaitForExit();
            }
        }

        public static string RestartApp(bool NoKill = false, bool UseAlternative = false)
        {
            try
            {
                string appName = "ObmeTra Display";

                // The player name replaces the default when InfoCenter Player.exe is found in
                // MainPath, and UseAlternative overrides both.
                if (File.Exists(MainPath + @"\InfoCenter Player.exe"))
                    appName = "ObmeTra Player";

                if (UseAlternative)
                    appName = "AlternativePlayer";

                // NoKill starts a new instance without closing the running ones first.
                if (!NoKill)
                    CloseProcs(appName);

                var psi = new ProcessStartInfo
                {
                    CreateNoWindow = false,
                    UseShellExecute = false,
                    WorkingDirectory = MainPath,
                    FileName = MainPath + @"\" + appName
                };
                Process.Start(psi);

                return "Restart in progress";
            }
            catch (Exception ex)
            {
                // The message, inner exception and stack trace are logged before only the message
                // is returned to the caller.
                Log.ErrorLog("From BOL", "From BOL", "From BOL", string.Concat(ex.Message, Environment.NewLine, ex.InnerException, Environment.NewLine, ex.StackTrace));
                return ex.Message;
            }
        }

        public static string RunProc_Adv(string procName, string procArguments = "")
        {
            string output = "";
            using (Process p = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = procName,
                    Arguments = procArguments,
                    Verb = "runas",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            })
            {
                p.Start();
                // Output is read line by line until the stream ends, before WaitForExit, so a
                // child that fills its output pipe cannot stall. Standard error is not redirected.
                while (!p.StandardOutput.EndOfStream)
                {
                    string line = p.StandardOutput.ReadLine();
                    output += line + Environment.NewLine;
                }
                p.WaitForExit();
            }

            return output;
        }

        public static DataTable Dropdown(int CID)
        {
            // Returns the Id and ScreenName of every screen for the given customer; an unknown CID
            // gives an empty table.
            return Db.RunSQLGet("SELECT Id, ScreenName FROM CMS_Screens WHERE CustomerID=@CID;",
                new SqlParameter("@CID", CID));
        }
    }
}
