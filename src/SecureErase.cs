/// <summary>
/// Secure Erase of an unpartitioned drive through the ATA security commands.
/// </summary>
public class SecureErase : ToolsWrapper
{
    public SecureErase() : base(ApplicationResources.Diagnostic_SecureErase_Name, "") { }
}
