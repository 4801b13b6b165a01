using System.Windows.Forms;

/// <summary>
/// Wraps up a block of attributes about a scheduled trim.
/// </summary>
public class TrimScheduleWrapper
{
    /// <summary>
    /// Every value is kept as display text for the schedule grid; the scheduled task is held with
    /// it.
    /// </summary>
    private string drive_;
    private string interval_;
    private string time_;
    private string day_;
    private string week_;
    private string serialNumber_;
    private ScheduledTask task_;

    // Column Headers that the Grid object will look to (similarly named with a '_' at the end of the name)
    public string Drive
    {
        get { return drive_; }
        set { drive_ = value; }
    }

    public string Interval
    {
        get { return interval_; }
        set { interval_ = value; }
    }

    public string Time
    {
        get { return time_; }
        set { time_ = value; }
    }

    public string Day
    {
        get { return day_; }
        set { day_ = value; }
    }

    public string Week
    {
        get { return week_; }
        set { week_ = value; }
    }

    public string SerialNumber
    {
        get { return serialNumber_; }
        set { serialNumber_ = value; }
    }

    public ScheduledTask Task
    {
        get { return task_; }
        set { task_ = value; }
    }

    /// <summary>
    /// When the task last ran, from its DateLastRun; empty when it never ran.
    /// </summary>
    public string LastRun
    {
        get
        {
            LastRun run = task_ == null ? null : task_.DateLastRun;
            return run == null ? "" : new System.DateTime(run.Year, run.Month, run.Day, run.Hour, run.Minute, run.Second).ToString("g");
        }
    }

    /// <summary>
    /// Initializes a new instance of the TrimScheduleWrapper class.
    /// </summary>
    /// <param name="drive">The drive of the schedule</param>
    /// <param name="SerialNumber">The serial number of the drive</param>
    /// <param name="interval">The interval of the schedule</param>
    /// <param name="time">The time of the schedule</param>
    /// <param name="day">The day of the schedule</param>
    /// <param name="week">The week of the schedule</param>
    /// <param name="task">The scheduled task</param>
    public TrimScheduleWrapper(string drive, string SerialNumber, string interval, string time, string day, string week, ScheduledTask task)
    {
        // No value is checked, so null is stored as given.
        drive_ = drive;
        serialNumber_ = SerialNumber;
        interval_ = interval;
        time_ = time;
        day_ = day;
        week_ = week;
        task_ = task;
    }
}
