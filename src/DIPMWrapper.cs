/// <summary>
/// The DIPM wrapper wraps the DIPM configuration setting in a system configuration
/// object.
/// </summary>
class DIPMWrapper : SystemConfigurationsWrapper
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public DIPMWrapper() : base(ApplicationResources.Configurations_DIPM_Name)
    {
    }

    /// <summary>
    /// Optimizes the setting.
    /// </summary>
    /// 
    /// <returns>
    /// A string.
    /// </returns>
    public override string optimizeSetting()
    {
        // Enable DIPM if it is not enabled yet
        if ((Manager != null) && (Manager.IsDIPMEnabled() == false))   
            Manager.EnableDIPM();

        updateState();

        // The returned value is the localized state text set by updateState, not the raw Enabled
        // or Disabled key.
        return State;
    }

    /// <summary>
    /// Updates the state.
    /// </summary>
    public override void updateState()
    {
        string tmpState = null;

        // Check to see if we are in a portable configuration
        if (Module1.IsPortable())
        {
            if (Manager != null)
            {
                // Check to see if DIPM is supported
                if (Manager.IsDIPMSupported())
                {
                    // Check to see if DIPM is enabled
                    if (Manager.IsDIPMEnabled())
                    {
                        tmpState = "Enabled";
                    }
                    else
                    {
                        tmpState = "Disabled";
                    }
                }
                else
                {
                    tmpState = "Unknown";
                }
            }
            else
            {
                tmpState = "Unknown";
            }
        }
        else
        {
            tmpState = "NA";
        }

        // The raw keys are kept apart from the localized text, and only Disabled offers an
        // optimize link.
        if (tmpState == "Enabled") // Enabled
        {
            State = ApplicationResources.ConfigurationEnabled;
            ActionLink = string.Empty;
            recommendedAction_ = ApplicationResources.SysConfig_no_action;
            Status = DiagnosticStatus.Pass;
        }
        else if (tmpState == "Disabled") // Disabled
        {
            State = ApplicationResources.ConfigurationDisabled;
            ActionLink = ApplicationResources.SysConfig_Optimize;
            recommendedAction_ = ApplicationResources.Configurations_DIPM_RecommendedAction;
            Status = DiagnosticStatus.Warn;
        }
        else if (tmpState == "NA") // N/A - not a portable system
        {
            State = ApplicationResources.Configuration_None;
            ActionLink = string.Empty;
            recommendedAction_ = ApplicationResources.Configuration_DIPM_Not_Portable;
            Status = DiagnosticStatus.NotApplicable;
        }
        else // unknown
        {
            ActionLink = string.Empty;
            // The Unknown state is shown unlocalized, unlike the other three branches.
            State = ("Unknown");
            recommendedAction_ = ApplicationResources.Configuration_DIPM_Not_RST;
            Status = DiagnosticStatus.NotApplicable;
        }
    }
}
