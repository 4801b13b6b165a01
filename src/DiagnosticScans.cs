/// <summary>
/// Read scan over a spread sample of the drive.
/// </summary>
public class DiagnosticFastReadScan : DiagnosticWrapper
{
    public DiagnosticFastReadScan() : base("Read Scan") { }
}

public class DiagnosticFastDataIntegrityScan : DiagnosticDataIntegrityScan
{
}

public class DiagnosticFullReadScan : DiagnosticWrapper
{
    public DiagnosticFullReadScan() : base("Read Scan") { }
}

public class DiagnosticFullDataIntegrityScan : DiagnosticDataIntegrityScan
{
}
