/// <summary>
/// One row of a diagnostic or tools grid: the diagnostic's name, its status and action texts, and
/// the drive it runs on.
/// </summary>
public class DiagnosticWrapper
{
    protected string name_;
    protected string tooltip_;
    protected string diagnosticAction_ = "";
    protected DiagnosticStatus diagnosticStatus_ = DiagnosticStatus.NotExecuted;
    protected Drive myDrive_;

    public string Name
    {
        get { return name_; }
    }

    /// <summary>
    /// The status as the grid shows it.
    /// </summary>
    public virtual string Status
    {
        get { return diagnosticStatus_.ToString(); }
    }

    /// <summary>
    /// The action text as the grid shows it.
    /// </summary>
    public virtual string Action
    {
        get { return diagnosticAction_; }
    }

    public string Tooltip
    {
        get { return tooltip_; }
        set { tooltip_ = value; }
    }

    public DiagnosticStatus DiagnosticStatus
    {
        get { return diagnosticStatus_; }
        set { diagnosticStatus_ = value; }
    }

    public string DiagnosticAction
    {
        get { return diagnosticAction_; }
        set { diagnosticAction_ = value; }
    }

    public Drive MyDrive
    {
        get { return myDrive_; }
        set { myDrive_ = value; }
    }

    /// <summary>
    /// Whether the diagnostic can run on MyDrive.
    /// </summary>
    public virtual bool CanRun()
    {
        return myDrive_ != null;
    }

    /// <summary>
    /// Runs the diagnostic on MyDrive and sets DiagnosticStatus.
    /// </summary>
    public virtual void Execute()
    {
    }

    public DiagnosticWrapper(string name)
    {
        name_ = name;
    }
}
