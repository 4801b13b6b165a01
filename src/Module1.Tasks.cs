/*
 * Keeps the trim schedule as an XML-serialized list of ScheduledTask in one file of the machine
 * folder. Each change reads the whole list, edits it in memory and rewrites the file. The daily,
 * weekly and monthly adders fix an interval code and pass through AddTask, and RemoveTask drops
 * one matching entry. A missing file reads as an empty list, so the first add creates it.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

public static partial class Module1
{
    /// <summary>
    /// The trim tasks are kept in one XML file of the machine folder.
    /// </summary>
    private static string TasksFile()
    {
        return Machine.PathOf("trimtasks.xml");
    }

    /// <summary>
    /// Reads the stored trim tasks; none when the file does not exist yet.
    /// </summary>
    public static List<ScheduledTask> GetTasks()
    {
        if (!File.Exists(TasksFile()))
        {
            return new List<ScheduledTask>();
        }
        using (FileStream stream = File.OpenRead(TasksFile()))
        {
            // A malformed file makes Deserialize throw, and that exception reaches the caller.
            return (List<ScheduledTask>)new XmlSerializer(typeof(List<ScheduledTask>)).Deserialize(stream);
        }
    }

    private static void SaveTasks(List<ScheduledTask> tasks)
    {
        // File.Create truncates an existing file, so the list passed in replaces every stored
        // task.
        using (FileStream stream = File.Create(TasksFile()))
        {
            new XmlSerializer(typeof(List<ScheduledTask>)).Serialize(stream, tasks);
        }
    }

    /// <summary>
    /// IntervalType: 1 daily, 2 weekly, 3 monthly.
    /// </summary>
    private static void AddTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int IntervalType, int Hour, int Minute, byte Days, int Week)
    {
        ScheduledTask task = new ScheduledTask();
        // Nothing checks for duplicates, so adding the same schedule twice stores two entries.
        List<ScheduledTask> tasks = GetTasks();

        task.SerialNumber = SerialNumber;
        task.DriveLetter = DriveLetter;
        task.IsVSSEnabled = IsVSSEnabled;
        task.IntervalType = IntervalType;
        task.Hour = Hour;
        task.Minute = Minute;
        task.Day = Days;
        task.Week = Week;
        tasks.Add(task);
        SaveTasks(tasks);
    }

    public static void AddDailyTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int Hour, int Minute)
    {
        // Days and Week are stored as 0 here, and RemoveTask compares them, so a daily task
        // matches only with both at 0.
        AddTask(SerialNumber, DriveLetter, IsVSSEnabled, 1, Hour, Minute, 0, 0);
    }

    public static void AddWeeklyTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int Hour, int Minute, byte Days)
    {
        // Days is the day bit mask (Sunday bit 0 up to Saturday bit 6), so 0x22 means Monday and
        // Friday.
        AddTask(SerialNumber, DriveLetter, IsVSSEnabled, 2, Hour, Minute, Days, 0);
    }

    public static void AddMonthlyTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int Hour, int Minute, byte Days, int Week)
    {
        AddTask(SerialNumber, DriveLetter, IsVSSEnabled, 3, Hour, Minute, Days, Week);
    }

    /// <summary>
    /// Removes the first stored task with the same drive and schedule as the given one.
    /// </summary>
    public static void RemoveTask(ScheduledTask task)
    {
        List<ScheduledTask> tasks = GetTasks();

        foreach (ScheduledTask t in tasks)
        {
            // IsVSSEnabled is not compared, so of two tasks differing only in it, the first one
            // listed is removed.
            if (t.SerialNumber == task.SerialNumber && t.DriveLetter == task.DriveLetter && t.IntervalType == task.IntervalType
                && t.Hour == task.Hour && t.Minute == task.Minute && t.Day == task.Day && t.Week == task.Week)
            {
                // Returning right after Remove keeps the foreach from advancing over the changed
                // list, which would throw.
                tasks.Remove(t);
                SaveTasks(tasks);
                return;
            }
        }
    }
}
