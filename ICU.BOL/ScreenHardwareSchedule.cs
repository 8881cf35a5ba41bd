/*
 * Reads one screen's schedule rows for the current weekday from CMS_ScreenHardware_Schedule
 * through Db.RunSQLGet. For each row it turns the day codes and times of day into full date-times
 * within the current week, and it returns only the rows whose time window contains the present
 * moment. ActiveTime uses the first entry of that list.
 */
using ICU.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace ICU.BOL
{
    public class ScreenHardwareSchedule
    {
        public int Id { get; set; }
        public DateTime StartupTime { get; set; }
        public DateTime ShutdownTime { get; set; }
        public int StartDayCode { get; set; }
        public int EndDayCode { get; set; }
        public bool IsActiveTime { get; set; }

        public static List<ScreenHardwareSchedule> GetToday(string ScreenID)
        {
            List<ScreenHardwareSchedule> schedules = new List<ScreenHardwareSchedule>();

            // DayOfWeek counts from Sunday = 0 to Saturday = 6. BETWEEN only matches when
            // StartDayCode <= EndDayCode, so a range cannot wrap from Saturday into Sunday.
            int currentDayCode = (int)DateTime.Now.DayOfWeek;
            DataTable dt = Db.RunSQLGet("SELECT * FROM CMS_ScreenHardware_Schedule WHERE ScreenID=@ScreenID AND @CurDay BETWEEN StartDayCode AND EndDayCode ORDER BY StartDayCode, EndDayCode, StartupTime, ShutdownTime;",
                new SqlParameter("@ScreenID", ScreenID.ToInt()),
                new SqlParameter("@CurDay", currentDayCode));

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    var StartDayCode = row["StartDayCode"].ToString().ToInt();
                    var EndDayCode = row["EndDayCode"].ToString().ToInt();

                    // Today's date is moved by the gap between the day codes, then the stored time
                    // of day is appended. For example, on Wednesday (3) a row with StartDayCode 1
                    // starts two days earlier at its StartupTime.
                    string _startime = (StartDayCode != currentDayCode ? DateTime.Now.AddDays(StartDayCode - currentDayCode).ToString("dd-MM-yyyy") + " " + row["StartupTime"].ToDateTime().ToShortTimeString() : DateTime.Now.ToString("dd-MM-yyyy") + " " + row["StartupTime"].ToDateTime().ToShortTimeString());
                    // Same approach for the end: on Wednesday (3), EndDayCode 5 gives a date two
                    // days later at ShutdownTime. The text is then parsed back by ToDateTime.
                    string _shutdownTime = (EndDayCode != currentDayCode ? DateTime.Now.AddDays(EndDayCode - currentDayCode).ToString("dd-MM-yyyy") + " " + row["ShutdownTime"].ToDateTime().ToShortTimeString() : DateTime.Now.ToString("dd-MM-yyyy") + " " + row["ShutdownTime"].ToDateTime().ToShortTimeString());

                    ScreenHardwareSchedule schedule = new ScreenHardwareSchedule()
                    {
                        Id = row["Id"].ToString().ToInt(),
                        StartDayCode = row["StartDayCode"].ToString().ToInt(),
                        EndDayCode = row["EndDayCode"].ToString().ToInt(),
                        StartupTime = _startime.ToDateTime(),
                        ShutdownTime = _shutdownTime.ToDateTime(),
                        IsActiveTime = _startime.ToDateTime() <= DateTime.Now && _shutdownTime.ToDateTime() > DateTime.Now
                    };

                    // Rows for today whose hours have not started yet or are already over are
                    // dropped.
                    if (schedule.IsActiveTime)
                    {
                        schedules.Add(schedule);
                    }
                }
            }

            return schedules;
        }
    }
}
