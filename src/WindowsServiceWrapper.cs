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

    /// <summary>
    /// Disables the service and returns the new state.
    /// </summary>
    public override string optimizeSetting()
    {
        service_.optimize();
        updateState();
        return State;
    }

    /// <summary>
    /// An enabled service is offered for optimizing and reports ServiceDisabled, the status that
    /// makes the tools grid read not optimal.
    /// </summary>
    public override void updateState()
    {
        string tmpState = service_.serviceStatus();

        if (tmpState == "Enabled")
        {
            State = ApplicationResources.ConfigurationEnabled;
            ActionLink = ApplicationResources.SysConfig_Optimize;
            recommendedAction_ = "Disable " + Setting;
            Status = DiagnosticStatus.ServiceDisabled;
        }
        else if (tmpState == "Disabled")
        {
            State = ApplicationResources.ConfigurationDisabled;
            ActionLink = string.Empty;
            recommendedAction_ = ApplicationResources.SysConfig_no_action;
            Status = DiagnosticStatus.Pass;
        }
        else // service not found
        {
            State = ApplicationResources.Configuration_None;
            ActionLink = string.Empty;
            recommendedAction_ = tmpState;
            Status = DiagnosticStatus.NotApplicable;
        }
    }
}
