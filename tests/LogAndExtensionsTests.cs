/*
 * Tests the Log files and the string extension helpers. Entries are appended to two log files,
 * CheckLogFiles archives only an oversized log, and the encoding, parsing and day-name helpers
 * handle bad, empty or null input.
 */
using ICU.BOL;
using NUnit.Framework;
using System;
using System.IO;
using System.Text;

namespace ICU.Tests
{
    public class LogAndExtensionsTests : TestBase
    {
        [Test]
        public void LogsAppendTheirEntries()
        {
            Log.ErrorLog("Lobby", "5", "7", "first");
            Log.ErrorLog("Lobby", "5", "7", "second");
            Log.EventLog("Lobby", "5", "7", "started");
            Log.EventLog("Lobby", "5", "7", "stopped");
            // Both entries being present shows the file is appended to, not overwritten; each
            // entry names the screen and its ID.
            Assert.That(File.ReadAllText(InMainPath("icuLogfile.txt")), Does.Contain("Screen: Lobby (ScreenID: 5)").And.Contain("Error: first").And.Contain("Error: second"));
            Assert.That(File.ReadAllText(InMainPath("icuEventLogfile.txt")), Does.Contain("Event: started").And.Contain("Event: stopped"));
        }

        [Test]
        public void CheckLogFilesMovesOnlyALogOver512KB()
        {
            // 600 KB is over the 512 KB limit, while the five-byte event log stays put.
            File.WriteAllText(InMainPath("icuLogfile.txt"), new string('x', 600 * 1024));
            File.WriteAllText(InMainPath("icuEventLogfile.txt"), "small");
            Assert.That(Log.CheckLogFiles(), Is.True);
            Assert.That(File.Exists(InMainPath("icuLogfile.txt")), Is.False);
            // The moved log lands in ICLogFiles under an icuLogFile_ prefix.
            Assert.That(Directory.GetFiles(InMainPath("ICLogFiles"), "icuLogFile_*.txt"), Has.Length.EqualTo(1));
            Assert.That(File.Exists(InMainPath("icuEventLogfile.txt")), Is.True);
        }

        [Test]
        public void EncodingsRoundTrip()
        {
            // The æ checks that non-ASCII characters survive the round trip.
            Assert.That("5|Skærm|SN1".Encrypt().Decrypt(), Is.EqualTo("5|Skærm|SN1"));
            Assert.That(Convert.ToBase64String(Encoding.ASCII.GetBytes("db01")).DecryptASCII(), Is.EqualTo("db01"));
        }

        [Test]
        public void ValueHelpersReadGoodAndBadText()
        {
            // Non-numeric text and null both give 0.
            Assert.That(new[] { "42".ToInt(), "x".ToInt(), ((string)null).ToInt() }, Is.EqualTo(new[] { 42, 0, 0 }));
            // Only True parses as true; 1 and empty do not.
            Assert.That(new[] { "True".ToBool(), "1".ToBool(), "".ToBool() }, Is.EqualTo(new[] { true, false, false }));
            // A comma decimal separator counts as numeric.
            Assert.That(new[] { "3,5".IsNumeric(), "abc".IsNumeric() }, Is.EqualTo(new[] { true, false }));
            // 6 maps to Saturday, matching DayOfWeek numbering from Sunday as 0.
            Assert.That("6".GetDayFromNumber(), Is.EqualTo("Saturday"));
        }

        [Test]
        public void ToDateTimeReadsADanishDateOrGivesNow()
        {
            Assert.That("31-12-2000 08:30".ToDateTime(), Is.EqualTo(new DateTime(2000, 12, 31, 8, 30, 0)));
            // Unparseable text falls back to the current time.
            Assert.That("".ToDateTime(), Is.EqualTo(DateTime.Now).Within(TimeSpan.FromMinutes(1)));
        }
    }
}
