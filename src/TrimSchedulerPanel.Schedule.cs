using System;
using System.Globalization;

public partial class TrimSchedulerPanel
{
    /// <summary>
    /// Fills gridScheduled with one row per stored trim task.
    /// </summary>
    protected void UpdateTrimSchedule()
    {
        string[] intervals = { "", ApplicationResources.TrimSchedulerPanel_Text_Interval_Daily, ApplicationResources.TrimSchedulerPanel_Text_Interval_Weekly, ApplicationResources.TrimSchedulerPanel_Text_Interval_Monthly };
        string[] weeks = { "", ApplicationResources.TrimSchedulerPanel_Text_First, ApplicationResources.TrimSchedulerPanel_Text_Second, ApplicationResources.TrimSchedulerPanel_Text_Third, ApplicationResources.TrimSchedulerPanel_Text_Fourth, ApplicationResources.TrimSchedulerPanel_Text_Last };

        gridScheduled.Clear();
        foreach (ScheduledTask task in Module1.GetTasks())
        {
            // Day bits as ScheduleTrim sets them: Sunday is bit 0 up to Saturday as bit 6.
            string days = "";
            for (int i = 0; i < 7; i++)
                if ((task.Day & (1 << i)) != 0)
                    days += (days == "" ? "" : ", ") + CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[i];

            // Back to the panel's 12-hour time: 0 is 12 AM, 12 is 12 PM, 15 is 3 PM.
            string time = String.Format("{0}:{1:00} {2}", task.Hour % 12 == 0 ? 12 : task.Hour % 12, task.Minute, task.Hour < 12 ? "AM" : "PM");

            gridScheduled.Add(new TrimScheduleWrapper(task.DriveLetter + ":", task.SerialNumber, intervals[task.IntervalType], time, days, weeks[task.Week], task));
        }
    }
}
