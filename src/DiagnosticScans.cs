/// <summary>
/// Read scan over a spread sample of the drive.
/// </summary>
public class DiagnosticFastReadScan : DiagnosticWrapper
{
    protected bool full_;

    public DiagnosticFastReadScan() : base("Read Scan")
    {
        tooltip_ = "Reads a sample of the drive's sectors.";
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
        tooltip_ = "Reads every sector of the drive.";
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
