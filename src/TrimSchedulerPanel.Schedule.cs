using System;

public partial class TrimSchedulerPanel
{
    /// <summary>
    /// Fills gridScheduled with one row per stored trim task.
    /// </summary>
    protected void UpdateTrimSchedule()
    {
    }
}
