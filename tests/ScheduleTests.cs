/*
 * Tests the schedule lookups for screen 5 and runs the real program end to end. GetToday and
 * ActiveTime read CMS_ScreenHardware_Schedule. The process test starts ICU.exe under mono and
 * reads its standard error until the first line with msg=0x112, whose ending must match the case.
 */
using ICU.BOL;
using NUnit.Framework;
using System;
using System.Diagnostics;

namespace ICU.Tests
{
    public class ScheduleTests : TestBase
    {
        private static void InsertSchedule(int id, int startDayCode, int endDayCode, string startupTime, string shutdownTime)
        {
            // The date part is fixed; the expected window at 293 shows ActiveTime builds dates
            // from the day codes within the current week.
            Insert("CMS_ScreenHardware_Schedule", new { Id = id, ScreenID = 5, StartDayCode = startDayCode, EndDayCode = endDayCode, StartupTime = "2000-12-31 " + startupTime, ShutdownTime = "2000-12-31 " + shutdownTime });
        }

        [Test]
        public void GetTodayReturnsOnlyTheRowWhoseWindowHoldsNow()
        {
            InsertSchedule(1, 0, 6, "00:00", "23:59");
            // A 00:00 to 00:00 window today holds no moment, so this row is left out.
            InsertSchedule(2, (int)DateTime.Now.DayOfWeek, (int)DateTime.Now.DayOfWeek, "00:00", "00:00");
            var rows = ScreenHardwareSchedule.GetToday("5");
            Assert.That(rows.Count, Is.EqualTo(1));
            Assert.That(rows[0].Id, Is.EqualTo(1));
            var activeTime = new ActiveTime("5");
            Assert.That(activeTime.ActiveTimeFound, Is.True);
            // On a Wednesday, day code 3, startup is three days back at 00:00 and shutdown is
            // three days ahead at 23:59.
            Assert.That(activeTime.StartupTime, Is.EqualTo(DateTime.Today.AddDays(-(int)DateTime.Now.DayOfWeek)));
            Assert.That(activeTime.ShutdownTime, Is.EqualTo(DateTime.Today.AddDays(6 - (int)DateTime.Now.DayOfWeek).AddMinutes(23 * 60 + 59)));
        }

        [Test]
        public void ActiveTimeWithoutARowLiesADayBack()
        {
            var activeTime = new ActiveTime("5");
            Assert.That(activeTime.ActiveTimeFound, Is.False);
            // With no row, both times lie a day before now, so the window is already over.
            Assert.That(activeTime.StartupTime, Is.EqualTo(DateTime.Now.AddDays(-1)).Within(TimeSpan.FromMinutes(1)));
            Assert.That(activeTime.ShutdownTime, Is.EqualTo(DateTime.Now.AddDays(-1)).Within(TimeSpan.FromMinutes(1)));
        }

        [TestCase(true, "lParam=-1")]
        [TestCase(false, "lParam=2")]
        [Timeout(60000)]
        public void TheProgramSwitchesTheScreenByItsSchedule(bool scheduled, string monitorPower)
        {
            WriteDisplayConfig();
            InsertScreen();
            if (scheduled)
                InsertSchedule(1, 0, 6, "00:00", "23:59");
            // UseShellExecute must be false to redirect standard error; the Timeout attribute
            // bounds the read loop.
            var icu = Process.Start(new ProcessStartInfo("mono", "ICU.exe") { WorkingDirectory = Utils.MainPath, UseShellExecute = false, RedirectStandardError = true });
            try
            {
                string line;
                // If the stream ends first, line is null and the assertion below fails.
                while ((line = icu.StandardError.ReadLine()) != null && !line.Contains("msg=0x112"))
                {
                }
                Assert.That(line, Does.EndWith(monitorPower));
            }
            finally
            {
                // Kill sits in finally because Program sleeps forever and never exits on its own.
                icu.Kill();
            }
        }
    }
}
