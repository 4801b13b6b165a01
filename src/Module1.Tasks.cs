using System;

public static partial class Module1
{
    public static void AddDailyTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int Hour, int Minute)
    {
    }

    public static void AddWeeklyTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int Hour, int Minute, byte Days)
    {
    }

    public static void AddMonthlyTask(string SerialNumber, string DriveLetter, bool IsVSSEnabled, int Hour, int Minute, byte Days, int Week)
    {
    }

    public static void RemoveTask(ScheduledTask task)
    {
    }
}
