/// <summary>
/// System configuration row of a Windows service (SuperFetch, ReadyBoost).
/// </summary>
public class WindowsServiceWrapper : SystemConfigurationsWrapper
{
    private WindowsService service_;

    public WindowsServiceWrapper(string serviceName, string settingName) : base(settingName)
    {
        service_ = new WindowsService(serviceName);
    }

    protected WindowsServiceWrapper(string settingName) : base(settingName) { }

    /// <summary>
    /// Disables the service and returns the new state.
    /// </summary>
    public override string optimizeSetting()
    {
        service_.optimize();
        updateState();
        return State;
    }

    public override void updateState()
    {
        setState(service_.serviceStatus(), ApplicationResources.Configurations_Disable + Setting);
    }

    /// <summary>
    /// An enabled setting is offered for optimizing and reports ServiceDisabled, the status that
    /// makes the tools grid read not optimal; any other state than Enabled/Disabled is shown as
    /// the recommended action.
    /// </summary>
    protected void setState(string tmpState, string disableAction)
    {
        if (tmpState == "Enabled")
        {
            State = ApplicationResources.ConfigurationEnabled;
            ActionLink = ApplicationResources.SysConfig_Optimize;
            recommendedAction_ = disableAction;
            Status = DiagnosticStatus.ServiceDisabled;
        }
        else if (tmpState == "Disabled")
        {
            State = ApplicationResources.ConfigurationDisabled;
            ActionLink = string.Empty;
            recommendedAction_ = ApplicationResources.SysConfig_no_action;
            Status = DiagnosticStatus.Pass;
        }
        else // service or task not found, not applicable
        {
            State = ApplicationResources.Configuration_None;
            ActionLink = string.Empty;
            recommendedAction_ = tmpState;
            Status = DiagnosticStatus.NotApplicable;
        }
    }
}
