/// <summary>
/// System configuration row of Windows' scheduled defragmentation.
/// </summary>
public class ScheduledDefragWrapper : SystemConfigurationsWrapper
{
    public ScheduledDefragWrapper() : base("Scheduled Defrag") { }
}
