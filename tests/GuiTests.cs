using System.Collections.Generic;
using Xunit;

public class GuiTests
{
    [Fact]
    public void StatusParserGivesTheDiagnosticStatusText()
    {
        Assert.Equal("ERROR - No Drive Letter", gui.StatusParser.ParseStatus((int)DiagnosticStatus.ERROR_NO_DRIVE_LETTER));
    }

    [Fact]
    public void StatusResultIsPassedFailedOrNotFinished()
    {
        Assert.Equal(0, ToolboxFunction_Diagnostic.Result(DiagnosticStatus.PASSED));
        Assert.Equal(1, ToolboxFunction_Diagnostic.Result(DiagnosticStatus.STOPPED));
        Assert.Equal(2, ToolboxFunction_Diagnostic.Result(DiagnosticStatus.RUNNING));
    }

    [Fact]
    public void WithoutADriveNoSubTestIsEnabledOrRun()
    {
        ToolboxFunction_Diagnostic_Fast diagnostic = new ToolboxFunction_Diagnostic_Fast(new DriveManager(), 0);
        List<int> statuses = new List<int>();
        diagnostic.ReadScan_Status += (status, result) => statuses.Add(status);
        diagnostic.DataIntegrity_Status += (status, result) => statuses.Add(status);
        System.Threading.ManualResetEvent stopped = new System.Threading.ManualResetEvent(false);
        diagnostic.Stopped += (sender, passing, failing, dropped) => stopped.Set();

        Assert.False(diagnostic.CanEnable_ReadScan() || diagnostic.CanEnable_DataIntegrity());
        diagnostic.Execute();
        Assert.True(stopped.WaitOne(5000));
        diagnostic.Update();

        Assert.True(diagnostic.IsComplete());
        Assert.False(diagnostic.IsStopped_ReadScan() || diagnostic.IsStopped_DataIntegrity());
        Assert.Equal(new[] { (int)DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED, (int)DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED }, statuses);
    }
}
