/*
 * Drives the WinForms diagnostic panels and the secure-erase prompts directly, on forms of the
 * test's own. The tests find buttons by text, click them, and check what the controls show, the
 * statuses the scan events report, or the DialogResult each prompt sets. Static progress handlers
 * are removed in finally blocks so that they never reach later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TestMachine;

public class GuiTests
{
    static IEnumerable<Control> All(Control control)
    {
        // Walks the whole control tree in pre-order, so nested buttons and text boxes are found.
        return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }

    [Theory]
    [InlineData(typeof(gui.FastDiagnosticPanel), typeof(ToolboxFunction_Diagnostic_Fast))]
    [InlineData(typeof(gui.FullDiagnosticPanel), typeof(ToolboxFunction_Diagnostic_Full))]
    [InlineData(typeof(gui.DiagnosticPanel_Full), typeof(ToolboxFunction_Diagnostic_Full))]
    public void PanelRunsBothScansToPassed(Type panelType, Type scanType)
    {
        using (TestMachine.Small())
        using (Form form = new Form())
        {
            // The scan object is built on drive 0 of a fresh manager, and the remaining
            // constructor arguments are passed as they stand.
            Control panel = (Control)Activator.CreateInstance(panelType, Activator.CreateInstance(scanType, Drives(), 0), false, null, "SSD", "E:", 534, 100, 342);
            form.Controls.Add(panel);
            form.Show();
            All(panel).OfType<controls.Button_Activity>().First(b => b.Text == "Start").PerformClick();
            // The run ends when two RichTextBoxes read Passed in green, one for each scan.
            Pump(() => All(panel).OfType<RichTextBox>().Count(r => r.Text == "Passed" && r.ForeColor == System.Drawing.Color.Green) == 2);
            // The bars were made on the UI thread, so they still redraw.
            Assert.All(All(panel).OfType<controls.CustomProgressBar>(), bar => Assert.True(bar.Percent == 100 && !bar.InvokeRequired));
            // The panel may be cleared before the form disposes it.
            if (panelType.GetMethod("Clear") != null)
            {
                panelType.GetMethod("Clear").Invoke(panel, null);
            }
        }
    }

    [Fact]
    public void StopEndsTheRunningScanAndMarksTheRest()
    {
        using (TestMachine.Small())
        {
            ToolboxFunction_Diagnostic_Full diagnostic = new ToolboxFunction_Diagnostic_Full(Drives(), 0);
            int last = 0;
            // Stop is called at the first report above 0, so the read scan has begun but cannot
            // have finished.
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
                // The Stopped event signals the wait handle, and the test fails if it does not
                // fire within 60 s.
                Assert.True(stopped.WaitOne(60000));
            }
            finally
            {
                ToolboxFunction_Diagnostic_Full.ReadScan_Progress -= stop;
            }
            Assert.True(dropped);
            // A value from 1 to 99 shows that the scan stopped partway through, and the data
            // integrity scan that never ran must still be marked STOPPED.
            Assert.InRange(last, 1, 99);
            Assert.Equal((int)DiagnosticStatus.STOPPED, statuses["read"]);
            Assert.Equal((int)DiagnosticStatus.STOPPED, statuses["data"]);
        }
    }

    [Theory]
    [InlineData(typeof(gui.SecureErasePrompt))]
    [InlineData(typeof(gui.SecureEraseStillFrozenPrompt))]
    public void ErasePromptsGiveOkForYesAndCancelForNo(Type type)
    {
        using (Form prompt = (Form)Activator.CreateInstance(type))
        {
            prompt.Show();
            controls.Prompt p = All(prompt).OfType<controls.Prompt>().Single();
            All(p).OfType<Button>().First(b => b.Text == p.YesText).PerformClick();
            Assert.Equal(DialogResult.OK, prompt.DialogResult);
            // The same shown prompt is reused, so No must overwrite the OK that Yes set.
            All(p).OfType<Button>().First(b => b.Text == p.NoText).PerformClick();
            Assert.Equal(DialogResult.Cancel, prompt.DialogResult);
        }
    }

    [Fact]
    public void RescanPromptClosesWhenTheCallerClosesIt()
    {
        DialogResult result = DialogResult.None;
        using (Form prompt = new gui.SecureEraseRescanPrompt())
        {
            // Answer receives one delegate that shows the prompt modally and one that closes it,
            // and it must return 1.
            Assert.Equal(1, Answer(delegate { result = prompt.ShowDialog(); }, delegate(Form f) { f.Close(); }));
        }
        // A modal form closed with no DialogResult set returns Cancel from ShowDialog.
        Assert.Equal(DialogResult.Cancel, result);
    }
}
