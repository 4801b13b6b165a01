/// <summary>
/// Names the diagnostic with its caller's string, or with the data-integrity-scan name held in the
/// application resources.
/// </summary>
public class DiagnosticDataIntegrityScan : DiagnosticWrapper
{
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
    }
}
