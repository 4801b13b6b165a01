/// <summary>
/// System configuration row of Windows' scheduled defragmentation.
/// </summary>
public class ScheduledDefragWrapper : SystemConfigurationsWrapper
{
    private ScheduledDefrag defrag_ = new ScheduledDefrag();

    public ScheduledDefragWrapper() : base("Scheduled Defrag") { }

    /// <summary>
    /// Disables the scheduled defragmentation task and returns the new state.
    /// </summary>
    public override string optimizeSetting()
    {
        updateState();
        if (Status == DiagnosticStatus.ServiceDisabled)
            defrag_.disableSetting();
        updateState();
        return State;
    }

    /// <summary>
    /// The task is only looked at on VISTA and SERVER2008 systems with one drive type, as
    /// ToolboxFunctions.ScheduledDefragStatus does; an enabled task reports ServiceDisabled.
    /// </summary>
    public override void updateState()
    {
        string tmpState = "NA";

        if ((Module1.getOS() == "VISTA" || Module1.getOS() == "SERVER2008") &&
            (Manager == null || !Manager.IsMultiDriveTypeSystem()))
        {
            tmpState = defrag_.defragTaskStatus();
        }

        if (tmpState == "Enabled")
        {
            State = ApplicationResources.ConfigurationEnabled;
            ActionLink = ApplicationResources.SysConfig_Optimize;
            recommendedAction_ = "Disable the scheduled defragmentation task";
            Status = DiagnosticStatus.ServiceDisabled;
        }
        else if (tmpState == "Disabled")
        {
            State = ApplicationResources.ConfigurationDisabled;
            ActionLink = string.Empty;
            recommendedAction_ = ApplicationResources.SysConfig_no_action;
            Status = DiagnosticStatus.Pass;
        }
        else // not applicable, or no task
        {
            State = ApplicationResources.Configuration_None;
            ActionLink = string.Empty;
            recommendedAction_ = (tmpState == "NA") ? "Not applicable" : tmpState;
            Status = DiagnosticStatus.NotApplicable;
        }
    }
}
