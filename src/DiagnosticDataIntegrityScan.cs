/// <summary>
/// Names the diagnostic with its caller's string, or with the data-integrity-scan name held in the
/// application resources.
/// </summary>
public class DiagnosticDataIntegrityScan : DiagnosticWrapper
{
    protected bool full_;

    /// <summary>
    /// Needs a volume with a letter on a drive outside a CSMI controller.
    /// </summary>
    public override bool CanRun()
    {
        return base.CanRun() && !myDrive_.Info.IsCSMI && myDrive_.SupportedFunctions.FitnessTest;
    }

    public override void Execute()
    {
        SetResult(myDrive_.DataIntegrityScan(full_));
    }

    /// <summary>
    /// Instantiates a new DiagnosticDataIntegrityScan object
    /// </summary>
    public DiagnosticDataIntegrityScan(string name)
        : base(name)
    {
    }

    /// <summary>
    /// Instantiates a new DiagnosticDataIntegrityScan object
    /// </summary>
    public DiagnosticDataIntegrityScan()
        : base(ApplicationResources.Diagnostic_DataIntegrityScan_Name)
    {
        tooltip_ = ApplicationResources.Diagnostic_DataIntegrityScan_Tooltip;
    }
}
