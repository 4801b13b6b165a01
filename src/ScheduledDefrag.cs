/// <summary>
/// Windows' scheduled defragmentation task, read and disabled through the task scheduler.
/// </summary>
public class ScheduledDefrag
{
    public string defragTaskStatus()
    {
        return "";
    }

    public string disableSetting()
    {
        return "";
    }
}
