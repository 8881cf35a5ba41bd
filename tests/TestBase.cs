/*
 * Shared fixture for the test classes. Setup empties the five tables the tests use and deletes the
 * known files and the log archive folder. Helpers build paths in MainPath, insert rows from
 * anonymous objects, and create the standard screen 5 and an encrypted four-field Config.txt.
 */
using ICU.BOL;
using ICU.DAL;
using NUnit.Framework;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace ICU.Tests
{
    /// <summary>
    /// Each test starts with empty tables on the SQL Server replacement and none of the program's files in MainPath.
    /// </summary>
    public abstract class TestBase
    {
        [SetUp]
        public void ClearTablesAndFiles()
        {
            foreach (var table in new[] { "CMS_Screens", "CMS_ScreenHardware_Schedule", "CMS_CustomerConfig", "CMS_SerialList", "SolbeVio_UpdateSoftware" })
                Assert.That(Db.RunSQLCommands("DELETE FROM " + table + ";"), Is.True);
            foreach (var file in new[] { "Config.txt", "updConfig.txt", "updVer.txt", "icuLogfile.txt", "icuEventLogfile.txt", "InfoCenter Player.exe" })
                File.Delete(InMainPath(file));
            if (Directory.Exists(InMainPath("ICLogFiles")))
                Directory.Delete(InMainPath("ICLogFiles"), true);
        }

        protected static string InMainPath(string file)
        {
            return Path.Combine(Utils.MainPath, file);
        }

        /// <summary>
        /// Inserts one row whose columns and values are the properties of an anonymous object.
        /// </summary>
        protected static void Insert(string table, object row)
        {
            var names = row.GetType().GetProperties().Select(p => p.Name).ToArray();
            // For new { SerialNo, CustomerID } this builds INSERT INTO table (SerialNo,
            // CustomerID) VALUES (@SerialNo, @CustomerID);.
            var sql = "INSERT INTO " + table + " (" + string.Join(", ", names) + ") VALUES (@" + string.Join(", @", names) + ");";
            // Null properties are sent as DBNull so the column gets SQL NULL.
            Assert.That(Db.RunSQLCommands(sql, row.GetType().GetProperties().Select(p => new SqlParameter("@" + p.Name, p.GetValue(row) ?? DBNull.Value)).ToArray()), Is.True);
        }

        protected static void InsertScreen(bool restartPC = false, string restartPCTime = null)
        {
            // Screen 5, customer 7 and design 3 are the IDs the other tests look up.
            Insert("CMS_Screens", new { Id = 5, CustomerID = 7, ScreenName = "Lobby", DefaultDesignID = 3, RestartPC = restartPC, RestartPCTime = restartPCTime });
        }

        protected static void WriteDisplayConfig()
        {
            // A four-field config, ScreenID, name, serial and CustomerID, which is the form the
            // pre-18 import reads.
            File.WriteAllText(InMainPath("Config.txt"), "5|Lobby|SN1|7".Encrypt());
        }
    }
}
