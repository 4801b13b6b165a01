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
            string ret_obj = setting_;
            return ret_obj;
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
            string ret_obj = actionLink_;
            return ret_obj;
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
            DiagnosticStatus ret_obj = status_;
            return ret_obj;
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
            string ret_obj = state_;
            return ret_obj;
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
            string ret_obj = recommendedAction_;
            return ret_obj;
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
            DriveManager ret_obj = manager_;
            return ret_obj;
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
        string ret_obj = "Unknown";
        return ret_obj;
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
