/// <summary>
/// Read scan over a spread sample of the drive.
/// </summary>
public class DiagnosticFastReadScan : DiagnosticWrapper
{
    protected bool full_;

    public DiagnosticFastReadScan() : base(ApplicationResources.Diagnostic_ReadScan_Name)
    {
        tooltip_ = ApplicationResources.Diagnostic_FastReadScan_Tooltip;
    }

    public override bool CanRun()
    {
        return base.CanRun() && myDrive_.SupportedFunctions.ReadScan;
    }

    public override void Execute()
    {
        SetResult(myDrive_.ReadScan(full_));
    }
}

/// <summary>
/// Data-integrity scan with a test file of bounded size.
/// </summary>
public class DiagnosticFastDataIntegrityScan : DiagnosticDataIntegrityScan
{
}

/// <summary>
/// Read scan over every sector of the drive.
/// </summary>
public class DiagnosticFullReadScan : DiagnosticFastReadScan
{
    public DiagnosticFullReadScan()
    {
        full_ = true;
        tooltip_ = ApplicationResources.Diagnostic_FullReadScan_Tooltip;
    }
}

/// <summary>
/// Data-integrity scan over most of the volume's free space.
/// </summary>
public class DiagnosticFullDataIntegrityScan : DiagnosticDataIntegrityScan
{
    public DiagnosticFullDataIntegrityScan()
    {
        full_ = true;
    }
}
