/// <summary>
/// Secure Erase of an unpartitioned drive through the ATA security commands.
/// </summary>
public class SecureErase : ToolsWrapper
{
    public SecureErase() : base(ApplicationResources.Diagnostic_SecureErase_Name, ApplicationResources.Diagnostic_SecureErase_Description) { }

    public override bool CanRun()
    {
        return myDrive_ != null && myDrive_.SupportedFunctions.SecureErase;
    }

    public override void Execute(bool ForceRAID)
    {
        diagnosticStatus_ = ToolboxFunctions.RunSecureErase(myDrive_);
        if (diagnosticStatus_ == DiagnosticStatus.PASSED)
        {
            diagnosticStatus_ = DiagnosticStatus.Finished;
        }
    }
}
