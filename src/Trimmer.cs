/// <summary>
/// The Optimizer: TRIM of the free space of the drive's volume.
/// </summary>
public class Trimmer : ToolsWrapper
{
    public Trimmer() : base(ApplicationResources.Diagnostic_Trimmer_Name, ApplicationResources.Diagnostic_Trimmer_Description) { }

    public override bool CanRun()
    {
        return myDrive_ != null && myDrive_.SupportedFunctions.Trim;
    }

    /// <summary>
    /// A RAID member without ForceRAID gives TrimRaidPromptNeeded, so the panel asks and runs again.
    /// </summary>
    public override void Execute(bool ForceRAID)
    {
        diagnosticStatus_ = ToolboxFunctions.RunOptimizer(myDrive_, ForceRAID);
        if (!ForceRAID && diagnosticStatus_ == DiagnosticStatus.ERROR_RAID_DETECTED)
        {
            diagnosticStatus_ = DiagnosticStatus.TrimRaidPromptNeeded;
        }
    }
}
