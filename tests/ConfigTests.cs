/*
 * NUnit tests of Config against the database tables and the files in MainPath. They cover saving
 * the encrypted display config, loading Config.txt together with updConfig.txt and the screen row,
 * taking server settings, clearing forced flags, the static lookups, and the software version
 * checks. Each test relies on TestBase having emptied the tables and deleted the files, so every
 * row and file a test needs is created inside it.
 */
using ICU.BOL;
using ICU.DAL;
using NUnit.Framework;
using System;
using System.IO;
using System.Text;

namespace ICU.Tests
{
    public class ConfigTests : TestBase
    {
        /// <summary>
        /// Base64 of the ASCII bytes, the form the customer row keeps its connection parts in;
        /// DecryptASCII reads it back.
        /// </summary>
        private static string Encoded(string text)
        {
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(text));
        }

        private static void InsertCustomer()
        {
            // Customer 7's connection parts come back decoded and assembled as Data Source,
            // Initial Catalog, User ID and Password in the saved config.
            Insert("CMS_CustomerConfig", new { CustomerID = 7, SiteURL = "https://site.example", DBServer = Encoded("db"), DBUsr = Encoded("usr"), DBPass = Encoded("pw"), InitDB = Encoded("init") });
        }

        [Test]
        public void SaveDisplayConfigNamesTheMissingField()
        {
            // SerialNo is left unset. The save fails with a message naming it and writes no
            // Config.txt, so validation happens before any file is touched.
            var config = new Config { ScreenID = 5, DisplayName = "Lobby", CustomerID = 7 };
            Assert.That(config.SaveDisplayConfig(), Is.False);
            Assert.That(config.Message, Is.EqualTo("Serial-number not set"));
            Assert.That(File.Exists(InMainPath("Config.txt")), Is.False);
        }

        [Test]
        public void SaveDisplayConfigWritesTheEncryptedConfig()
        {
            // Both rows are needed because the saved text carries the customer's URL and
            // connection string and ends with the screen's DefaultDesignID, which InsertScreen
            // sets to 3.
            InsertCustomer();
            InsertScreen();
            var config = new Config { ScreenID = 5, DisplayName = "Lobby", SerialNo = "SN1", CustomerID = 7 };
            Assert.That(config.SaveDisplayConfig(), Is.True);
            // The decrypted fields are ScreenID, name, serial, CustomerID, URL, connection string
            // and default design ID.
            Assert.That(File.ReadAllText(InMainPath("Config.txt")).Decrypt(),
                Is.EqualTo("5|Lobby|SN1|7|https://site.example|Data Source=db;Initial Catalog=init;User ID=usr;Password=pw|3"));
        }

        [Test]
        public void ConfigLoadsUpdConfigThenConfigTxtAndTheScreensRow()
        {
            // Three sources disagree on purpose: the screen row says RestartPC at 03:00, and
            // updConfig.txt is written as Unicode with 01:00 and the name Old. The name comes from
            // Config.txt, the restart settings from the row, and the version, delay and
            // alternative flag from updConfig.txt.
            WriteDisplayConfig();
            InsertScreen(true, "03:00");
            File.WriteAllText(InMainPath("updConfig.txt"), "version=2.0|01:00|false|" + Utils.MainPath + "|Old|5|30|True", Encoding.Unicode);
            var config = new Config();
            Assert.That(config.HasError, Is.False, config.Message);
            Assert.That(config.NoConfig, Is.False);
            Assert.That(config.SerialNo, Is.EqualTo("SN1"));
            Assert.That(config.DisplayName, Is.EqualTo("Lobby"));
            Assert.That(config.RestartPC, Is.True);
            Assert.That(config.RestartPCTime, Is.EqualTo("03:00"));
            Assert.That(new object[] { config.DisplayVersion, config.DelaySeconds, config.UseAlternative }, Is.EqualTo(new object[] { "2.0", 30, true }));
            // After loading, updConfig.txt is rewritten. The row's 03:00 replaces 01:00 and the
            // app time becomes 02:00, the same value written when no updConfig.txt existed.
            Assert.That(File.ReadAllText(InMainPath("updConfig.txt")), Does.StartWith("version=2.0|03:00|02:00|").And.EndWith("|30|True"));
        }

        [Test]
        public void ConfigReadsTheSavedDelayAndAlternativeBack()
        {
            // A PC time of none reads back as RestartPC false. The delay and alternative flag
            // round-trip through the file alone, with no Config.txt and no screen row.
            new Config { DisplayVersion = "2.0", RestartPCTime = "none", RestartAppTime = "04:00", DisplayName = "Lobby", ScreenID = 5, DelaySeconds = 30, UseAlternative = true }.SaveConfigFile();
            var config = new Config();
            Assert.That(config.DelaySeconds, Is.EqualTo(30));
            Assert.That(config.UseAlternative, Is.True);
            Assert.That(config.RestartPC, Is.False);
            Assert.That(config.RestartAppTime, Is.EqualTo("04:00"));
        }

        [Test]
        public void ConfigImportsAPre18ConfigTxt()
        {
            // Only the four-field Config.txt exists. Loading imports it, sets version 1.0 and
            // creates updConfig.txt with 02:00 for both restart times.
            WriteDisplayConfig();
            InsertScreen();
            var config = new Config();
            Assert.That(config.NoConfig, Is.False);
            Assert.That(config.ScreenID, Is.EqualTo(5));
            Assert.That(config.DisplayVersion, Is.EqualTo("1.0"));
            Assert.That(File.ReadAllText(InMainPath("updConfig.txt")), Does.StartWith("version=1.0|02:00|02:00|"));
        }

        [Test]
        public void ConfigWithoutFilesIsNoConfig()
        {
            // With neither file present, NoConfig is set and ScreenID stays 0.
            var config = new Config();
            Assert.That(config.NoConfig, Is.True);
            Assert.That(config.ScreenID, Is.EqualTo(0));
        }

        [Test]
        public void SaveConfigFileWritesTheFileAndTheScreensRow()
        {
            InsertScreen();
            new Config { DisplayVersion = "1.0", RestartPC = true, RestartPCTime = "03:00", RestartApp = true, RestartAppTime = "04:00", DisplayName = "Lobby", ScreenID = 5, DelaySeconds = 30 }.SaveConfigFile();
            // The field order is version, PC time, app time, MainPath, name, ScreenID, delay and
            // alternative flag.
            Assert.That(File.ReadAllText(InMainPath("updConfig.txt")), Is.EqualTo("version=1.0|03:00|04:00|" + Utils.MainPath + "|Lobby|5|30|False"));
            var row = Db.RunSQLGet("SELECT * FROM CMS_Screens;").Rows[0];
            // Saving also writes the four restart settings into the screen's row.
            Assert.That(new[] { row["RestartPC"], row["RestartPCTime"], row["RestartApp"], row["RestartAppTime"] }, Is.EqualTo(new object[] { true, "03:00", true, "04:00" }));
        }

        [Test]
        public void UpdateChangesTakesTheServersSettingsAndForcedActions()
        {
            // ForceRestartPC is left out of the insert and comes back false. The row's PC time
            // 03:00 overrides the object's 01:00.
            Insert("CMS_Screens", new { Id = 5, RestartPC = true, RestartPCTime = "03:00", RestartApp = false, RestartAppTime = "04:00", ForceRestartApp = true, ForceAppUpdate = true });
            var config = new Config { ScreenID = 5, DisplayName = "Lobby", RestartPCTime = "01:00", RestartAppTime = "04:00" };
            config.UpdateChanges();
            Assert.That(config.RestartPC, Is.True);
            Assert.That(config.RestartPCTime, Is.EqualTo("03:00"));
            Assert.That(new[] { config.ForceRestartPC, config.ForceRestartApp, config.ForceAppUpdate }, Is.EqualTo(new[] { false, true, true }));
            // The server's times are written through to updConfig.txt.
            Assert.That(File.ReadAllText(InMainPath("updConfig.txt")), Does.Contain("|03:00|04:00|"));
        }

        /// <summary>
        /// Each case sets the flags the Config carries. The column names in cleared are expected
        /// false afterwards and the others are expected to stay true.
        /// </summary>
        [TestCase(true, false, false, "ForceRestartApp")]
        [TestCase(true, true, false, "ForceRestartPC, ForceRestartApp")]
        [TestCase(false, false, true, "ForceAppUpdate")]
        public void ResetForcedStatusClearsTheFlagsOfItsBranch(bool app, bool pc, bool update, string cleared)
        {
            Insert("CMS_Screens", new { Id = 5, ForceRestartApp = true, ForceRestartPC = true, ForceAppUpdate = true });
            Assert.That(new Config { ScreenID = 5, ForceRestartApp = app, ForceRestartPC = pc, ForceAppUpdate = update }.ResetForcedStatus(), Is.True);
            var row = Db.RunSQLGet("SELECT ForceRestartPC, ForceRestartApp, ForceAppUpdate FROM CMS_Screens;").Rows[0];
            foreach (var flag in new[] { "ForceRestartPC", "ForceRestartApp", "ForceAppUpdate" })
                Assert.That(row[flag], Is.EqualTo(!cleared.Contains(flag)), flag);
        }

        [Test]
        public void LookupsFindTheCustomerDesignAndScreensOrNothing()
        {
            InsertCustomer();
            InsertScreen();
            Insert("CMS_SerialList", new { SerialNo = "SN1", CustomerID = 7 });
            Assert.That(Config.GetCustomerID("SN1"), Is.EqualTo(7));
            // A miss gives 0 for an unknown serial, the string 0 for an unknown screen and an
            // empty string for an unknown customer.
            Assert.That(Config.GetCustomerID("SN2"), Is.EqualTo(0));
            Assert.That(Config.GetDefaultDesignID(5), Is.EqualTo("3"));
            Assert.That(Config.GetDefaultDesignID(6), Is.EqualTo("0"));
            Assert.That(Config.GetURLandDB(7), Does.StartWith("https://site.example|Data Source=db;"));
            Assert.That(Config.GetURLandDB(8), Is.EqualTo(""));
            // Dropdown lists a customer's screens by CustomerID.
            var screens = Utils.Dropdown(7);
            Assert.That(screens.Rows.Count, Is.EqualTo(1));
            Assert.That(screens.Rows[0]["ScreenName"], Is.EqualTo("Lobby"));
            Assert.That(Utils.Dropdown(8).Rows.Count, Is.EqualTo(0));
        }

        [Test]
        public void CheckDisplayAsksForAnUpdateOnlyForANewerVersion()
        {
            // An empty local version with no server row asks for no update.
            Assert.That(new ICSoftwareVersion().CheckDisplay("").EnableUpdate, Is.False);
            Insert("SolbeVio_UpdateSoftware", new { InternalID = "ICDISP", SoftwareVersion = "2.0.0" });
            // 1.9.0 is older than the server's 2.0.0, so an update is enabled and the server
            // version is reported; an equal version is not.
            var version = new ICSoftwareVersion().CheckDisplay("1.9.0");
            Assert.That(version.EnableUpdate, Is.True);
            Assert.That(version.CurrentVersion, Is.EqualTo("2.0.0"));
            Assert.That(new ICSoftwareVersion().CheckDisplay("2.0.0").EnableUpdate, Is.False);
        }

        [Test]
        public void CheckUpdateComparesUpdVerTxtWithTheServer()
        {
            Insert("SolbeVio_UpdateSoftware", new { InternalID = "ICUPD", SoftwareVersion = "2.1.0" });
            // With no updVer.txt, the first check enables the update and stores the server version
            // in the file. The next check then finds them equal, and writing an older version
            // makes it true again.
            Assert.That(new ICSoftwareVersion().CheckUpdate().EnableUpdate, Is.True);
            Assert.That(File.ReadAllText(InMainPath("updVer.txt")), Is.EqualTo("2.1.0"));
            Assert.That(new ICSoftwareVersion().CheckUpdate().EnableUpdate, Is.False);
            File.WriteAllText(InMainPath("updVer.txt"), "2.0.0");
            Assert.That(new ICSoftwareVersion().CheckUpdate().EnableUpdate, Is.True);
        }
    }
}
