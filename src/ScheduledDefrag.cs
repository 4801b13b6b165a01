/// <summary>
/// Windows' scheduled defragmentation task, read and disabled through the task scheduler.
/// </summary>
public class ScheduledDefrag
{
    private TaskScheduler.IRegisteredTask getTask()
    {
        TaskScheduler.TaskScheduler scheduler = new TaskScheduler.TaskScheduler();
        // Null arguments connect to the local computer's scheduler as the current user.
        scheduler.Connect(null, null, null, null);
        return scheduler.GetFolder(@"\Microsoft\Windows\Defrag").GetTask("ScheduledDefrag");
    }

    public string defragTaskStatus()
    {
        try
        {
            // Each call connects afresh; a FileNotFoundException from the lookup becomes the text
            // "Task not found".
            return getTask().Enabled ? "Enabled" : "Disabled";
        }
        catch (System.IO.FileNotFoundException)
        {
            return "Task not found";
        }
    }

    public string disableSetting()
    {
        if (defragTaskStatus() == "Enabled")
        {
            getTask().Enabled = false;
        }
        // The state is read back after the change, so callers get "Disabled", "Task not found" or
        // an unchanged state.
        return defragTaskStatus();
    }
}
