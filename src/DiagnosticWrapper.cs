using System.Text.RegularExpressions;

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
        get
        {
            // Result codes read as ToolboxFunctions words them; row states as their spaced names.
            if (diagnosticStatus_ <= DiagnosticStatus.ERROR_INVALID_FILE)
            {
                return ToolboxFunctions.EvalDiagnosticStatus((int)diagnosticStatus_);
            }
            if (diagnosticStatus_ == DiagnosticStatus.NotExecuted)
            {
                return "";
            }
            return Regex.Replace(diagnosticStatus_.ToString(), "(?<=[a-z])([A-Z])", " $1");
        }
    }

    /// <summary>
    /// The action text as the grid shows it.
    /// </summary>
    public virtual string Action
    {
        get
        {
            // DiagnosticAction is what a failed row advises; a passed row reads as passed.
            switch (diagnosticStatus_)
            {
                case DiagnosticStatus.PASSED:
                case DiagnosticStatus.Pass:
                case DiagnosticStatus.Success:
                case DiagnosticStatus.Finished:
                    return ApplicationResources.DiagnosticAction_Pass;
                case DiagnosticStatus.Fail:
                case DiagnosticStatus.Timeout:
                    return diagnosticAction_;
            }
            if (diagnosticStatus_ >= DiagnosticStatus.ERROR_FAILED && diagnosticStatus_ <= DiagnosticStatus.ERROR_INVALID_FILE)
            {
                return diagnosticAction_;
            }
            return "";
        }
    }

    public string Tooltip
    {
        get { return tooltip_; }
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

    /// <summary>
    /// Keeps Stopping (set by the panel's Stop) so the panel sees the stop; else takes the result.
    /// </summary>
    protected void SetResult(DiagnosticStatus result)
    {
        if (diagnosticStatus_ != DiagnosticStatus.Stopping)
        {
            diagnosticStatus_ = result;
        }
    }

    public DiagnosticWrapper(string name)
    {
        name_ = name;
    }
}
