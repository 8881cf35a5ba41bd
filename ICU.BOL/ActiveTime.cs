/*
 * Looks up the schedule entry that is active right now for one screen and keeps its day codes and
 * start and end times. If no entry is active, ActiveTimeFound is false and both times are set one
 * day back, so any StartupTime <= now < ShutdownTime test fails and the screen stays off.
 */
using System;

namespace ICU.BOL
{
    public class ActiveTime
    {
        public bool ActiveTimeFound { get; set; }
        public int StartDayCode { get; set; }
        public int EndDayCode { get; set; }

        public DateTime StartupTime { get; set; }

        public DateTime ShutdownTime { get; set; }

        public ActiveTime(string ScreenID)
        {
            var schedules = ScreenHardwareSchedule.GetToday(ScreenID);

            if (schedules != null && schedules.Count > 0)
            {
                ActiveTimeFound = true;
                // GetToday returns only the rows active at this moment, sorted by StartDayCode,
                // EndDayCode, StartupTime and ShutdownTime, so index 0 is the first of them in
                // that order.
                StartDayCode = schedules[0].StartDayCode;
                EndDayCode = schedules[0].EndDayCode;
                StartupTime = schedules[0].StartupTime;
                ShutdownTime = schedules[0].ShutdownTime;
            }
            else
            {  // Set defaults to turn monitor off if none are specified
                ActiveTimeFound = false;
                StartDayCode = 0;
                EndDayCode = 0;

                StartupTime = DateTime.Now.AddDays(-1);
                ShutdownTime = DateTime.Now.AddDays(-1);
            }
        }
    }
}
