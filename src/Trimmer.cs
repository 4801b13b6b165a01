/// <summary>
/// The Optimizer: TRIM of the free space of the drive's volume.
/// </summary>
public class Trimmer : ToolsWrapper
{
    public Trimmer() : base(ApplicationResources.Diagnostic_Trimmer_Name, "") { }
}
