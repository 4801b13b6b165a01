using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class GuiTests
{
    static DriveManager Drives()
    {
        DriveManager manager = new DriveManager();
        manager.CreateDriveCollection();
        return manager;
    }

    static IEnumerable<Control> All(Control control)
    {
        return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }

    static void Pump(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(60);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    [Fact]
    public void QuickPanelRunsBothScansToPassed()
    {
        using (TestMachine.Small())
        using (Form form = new Form())
        {
            gui.FastDiagnosticPanel panel = new gui.FastDiagnosticPanel(new ToolboxFunction_Diagnostic_Fast(Drives(), 0), false, null, "SSD", "E:", 534, 100, 342);
            form.Controls.Add(panel);
            form.Show();
            All(panel).OfType<controls.Button_Activity>().First(b => b.Text == "Start").PerformClick();
            List<RichTextBox> rows = All(panel).OfType<RichTextBox>().Where(r => r.Name.EndsWith("_status")).ToList();
            Pump(() => rows.Count == 2 && rows.All(r => r.Text == "Passed"));
            Assert.All(All(panel).OfType<controls.CustomProgressBar>(), bar => Assert.Equal(100, bar.Percent));
            Assert.All(rows, r => Assert.Equal(System.Drawing.Color.Green, r.ForeColor));
        }
    }

    [Fact]
    public void StopEndsTheRunningScanAndMarksTheRest()
    {
        using (TestMachine.Small())
        {
            ToolboxFunction_Diagnostic_Full diagnostic = new ToolboxFunction_Diagnostic_Full(Drives(), 0);
            int last = 0;
            ToolboxFunction.ProgressHandler stop = progress => { last = progress; if (progress > 0) diagnostic.Stop(); };
            Dictionary<string, int> statuses = new Dictionary<string, int>();
            diagnostic.ReadScan_Status += (status, result) => statuses["read"] = status;
            diagnostic.DataIntegrity_Status += (status, result) => statuses["data"] = status;
            bool dropped = false;
            ManualResetEvent stopped = new ManualResetEvent(false);
            diagnostic.Stopped += (sender, passing, failing, is_dropped) => { dropped = is_dropped; stopped.Set(); };
            ToolboxFunction_Diagnostic_Full.ReadScan_Progress += stop;
            try
            {
                diagnostic.Execute();
                Assert.True(stopped.WaitOne(60000));
            }
            finally
            {
                ToolboxFunction_Diagnostic_Full.ReadScan_Progress -= stop;
            }
            Assert.True(dropped);
            Assert.InRange(last, 1, 99);
            Assert.Equal((int)DiagnosticStatus.STOPPED, statuses["read"]);
            Assert.Equal((int)DiagnosticStatus.STOPPED, statuses["data"]);
        }
    }

    [Fact]
    public void SecureErasePromptYesGivesOkAndNoCancel()
    {
        using (gui.SecureErasePrompt prompt = new gui.SecureErasePrompt())
        {
            prompt.Show();
            All(prompt).OfType<Button>().First(b => b.Text == "Yes").PerformClick();
            Assert.Equal(DialogResult.OK, prompt.DialogResult);
            All(prompt).OfType<Button>().First(b => b.Text == "No").PerformClick();
            Assert.Equal(DialogResult.Cancel, prompt.DialogResult);
        }
    }
    [Fact]
    public void StatusParserGivesTheDiagnosticStatusText()
    {
        Assert.Equal("ERROR - No Drive Letter", gui.StatusParser.ParseStatus((int)DiagnosticStatus.ERROR_NO_DRIVE_LETTER));
    }

    [Fact]
    public void WithoutADriveNoSubTestIsEnabledOrRun()
    {
        ToolboxFunction_Diagnostic_Fast diagnostic = new ToolboxFunction_Diagnostic_Fast(new DriveManager(), 0);
        List<int> statuses = new List<int>();
        diagnostic.ReadScan_Status += (status, result) => statuses.Add(status);
        diagnostic.DataIntegrity_Status += (status, result) => statuses.Add(status);
        ManualResetEvent stopped = new ManualResetEvent(false);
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
