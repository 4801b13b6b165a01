using System.ComponentModel;

/// <summary>
/// Provides a wrapper around the current system configurations
/// </summary>
public class SystemConfigurationsWrapper
{
    /// <summary>
    /// The configuration setting
    /// </summary>
    protected string setting_;
    /// <summary>
    /// The current state of the configuration setting.
    /// </summary>
    protected string state_;
    /// <summary>
    /// The recommended action
    /// </summary>
    protected string recommendedAction_;
    /// <summary>
    /// The action link URL
    /// </summary>
    protected string actionLink_;
    /// <summary>
    /// The diagnostic status
    /// </summary>
    protected DiagnosticStatus status_;
    /// <summary>
    /// The drive manager
    /// </summary>
    protected DriveManager manager_;

    /// <summary>
    /// Gets/Setter for Setting
    /// </summary>
    public string Setting
    { 
        get
        {
            return setting_;
        }
        set
        {
            setting_ = value;
        }
    }

    /// <summary>
    /// Gets/Setter for ActionLink
    /// </summary>
    public string ActionLink
    { 
        get
        {
            return actionLink_;
        }
        set
        {
            actionLink_ = value;
        }
    }

    /// <summary>
    /// Gets/Setter for Status
    /// </summary>
    public DiagnosticStatus Status
    { 
        get
        {
            return status_;
        }
        set
        {
            status_ = value;
        }
    }

    /// <summary>
    /// Gets/Setter for State. This API implements virtual properties
    /// </summary>
    public virtual string State
    { 
        get
        {
            return state_;
        }
        set
        {
            state_ = value;
        }
    }

    /// <summary>
    /// Gets/Setter for RecommendedAction. This API implements virtual properties
    /// </summary>
    public virtual string RecommendedAction
    { 
        get
        {
            return recommendedAction_;
        }
        set
        {
            recommendedAction_ = value;
        }
    }

    /// <summary>
    /// Gets/Setter for Manager. This API implements virtual properties
    /// </summary>
    public virtual DriveManager Manager
    { 
        get
        {
            return manager_;
        }
        set
        {
            manager_ = value;
        }
    }
    /// <summary>
    /// Updates the state. Virtual method declaration.
    /// </summary>
    public virtual void updateState() { }

    /// <summary>
    /// Updates the state.
    /// </summary>
    /// 
    /// <param name="sender">
    /// Source of the event.
    /// </param>
    /// <param name="e">
    /// Do work event information.
    /// </param>
    public void updateState(object sender, DoWorkEventArgs e)
    {
        // Matches DoWorkEventHandler so a BackgroundWorker can refresh the state off the UI
        // thread.
        updateState();
    }

    /// <summary>
    /// Optimizes the setting.
    /// </summary>
    /// 
    /// <returns>
    /// A string.
    /// </returns>
    public virtual string optimizeSetting()
    {
        // Subclasses override this; the base class changes nothing and returns "Unknown".
        return "Unknown";
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// 
    /// <param name="setting">
    /// The setting.
    /// </param>
    public SystemConfigurationsWrapper(string setting)
    {
        setting_ = setting;
        // Starts as empty rather than null so the recommended action can be shown before
        // updateState runs.
        recommendedAction_ = "";
    }
}
