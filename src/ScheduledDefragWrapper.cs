/// <summary>
/// System configuration row of Windows' scheduled defragmentation.
/// </summary>
public class ScheduledDefragWrapper : WindowsServiceWrapper
{
    private ScheduledDefrag defrag_ = new ScheduledDefrag();

    public ScheduledDefragWrapper() : base(ApplicationResources.Configurations_ScheduledDefrag_Name) { }

    /// <summary>
    /// Disables the scheduled defragmentation task and returns the new state.
    /// </summary>
    public override string optimizeSetting()
    {
        updateState();
        if (Status == DiagnosticStatus.ServiceDisabled)
        {
            defrag_.disableSetting();
        }
        updateState();
        return State;
    }

    /// <summary>
    /// The task is only looked at on VISTA and SERVER2008 systems with one drive type, as
    /// ToolboxFunctions.ScheduledDefragStatus does; an enabled task reports ServiceDisabled.
    /// </summary>
    public override void updateState()
    {
        string tmpState = ApplicationResources.Configuration_NotApplicable;

        if ((Module1.getOS() == "VISTA" || Module1.getOS() == "SERVER2008") &&
            (Manager == null || !Manager.IsMultiDriveTypeSystem()))
        {
            tmpState = defrag_.defragTaskStatus();
        }

        setState(tmpState, ApplicationResources.Configurations_ScheduledDefrag_RecommendedAction);
    }
}
