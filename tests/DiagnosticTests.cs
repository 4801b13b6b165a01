/*
 * Runs the drive diagnostics on the machine that TestMachine simulates, both as a user does
 * through MainForm's fast and full panels and directly through the static ToolboxFunctions scans.
 * The checks cover row statuses, progress reports, and that the data integrity scan leaves no file
 * in volumes/E. Scans run off the UI thread, so progress handlers run on the scan's thread and the
 * form tests wait for the end of a run through Pump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TestMachine;

public class DiagnosticTests
{
    static string[] VolumeFiles(TestMachine m)
    {
        // A missing folder counts as empty, so this check also holds on a volume that was never
        // written.
        return Directory.Exists(m.PathOf("volumes/E")) ? Directory.GetFiles(m.PathOf("volumes/E")) : new string[0];
    }

    static IList<DiagnosticWrapper> Rows(Control panel)
    {
        // Only the panel's direct children are searched, and the first DiagnosticGrid found
        // supplies the rows.
        return panel.Controls.OfType<DiagnosticGrid>().First().Diagnostics;
    }

    /// <summary>
    /// Shows the form as a user starts it, opens the panel and presses Scan; returns when the run
    /// has ended. onProgress runs on the scan's thread at each progress report.
    /// </summary>
    static void Scan(MainForm form, MainFormPanel panel, MainForm.MainFormPanels which, Drive.ProgressUpdateHandler onProgress)
    {
        Scanned(form);
        form.DisplayPanel(which);
        // The handler is attached before Scan is pressed, so the first report cannot be missed.
        form.Manager.GetDrive(0).UpdateProgress += onProgress;
        FindButton(panel, ApplicationResources.btnScan_Text).PerformClick();
        // The run has started by the time the click returns; the wait that follows ends only when
        // the run has finished and Refresh is enabled again.
        Assert.True(form.DiagnosticsRunning);
        Pump(() => !form.DiagnosticsRunning && form.btnRefresh.Enabled);
    }

    [Fact]
    public void FastDiagnosticScanPassesBothRowsWithTheBarMoving()
    {
        using (TestMachine m = TestMachine.Small())
        using (MainForm form = new MainForm())
        {
            List<int> progress = new List<int>();
            Scan(form, form.pnlFastDiagnostic, MainForm.MainFormPanels.FastDiagnosticPanel, (s, p) => progress.Add(p));

            IList<DiagnosticWrapper> rows = Rows(form.pnlFastDiagnostic);
            Assert.Equal(new[] { "Passed", "Passed" }, rows.Select(r => r.Status));
            Assert.Equal(ApplicationResources.DiagnosticAction_Pass, rows[1].Action);
            // More than four reports ending at 100 show that the bar moved through the run and did
            // not jump to the end.
            Assert.True(progress.Count > 4);
            Assert.Equal(100, progress.Last());
            Assert.Empty(VolumeFiles(m));
            Assert.True(FindButton(form.pnlFastDiagnostic, ApplicationResources.btnScan_Text).Enabled);
        }
    }

    [Fact]
    public void StopDuringFullScanStopsItAndMarksTheRest()
    {
        using (TestMachine m = TestMachine.Small())
        using (MainForm form = new MainForm())
        {
            MainFormPanel panel = form.pnlFullDiagnostic;
            IList<DiagnosticWrapper> rows = Rows(panel);
            int reports = 0;
            Scan(form, panel, MainForm.MainFormPanels.FullDiagnosticPanel, (s, p) =>
            {
                // The first report presses Stop and waits until the panel has taken it.
                if (reports++ == 0)
                {
                    // This handler runs on the scan's thread, so the click is posted to the UI
                    // thread. The scan thread then waits up to 10 s for row 0 to show Stopping, so
                    // it makes no further report before the stop takes effect.
                    form.BeginInvoke((Action)(() => FindButton(panel, ApplicationResources.btnStop_Text).PerformClick()));
                    SpinWait.SpinUntil(() => rows[0].DiagnosticStatus == DiagnosticStatus.Stopping, 10000);
                }
            });

            // Exactly one report shows that the scan ended at the stop, and every row, including
            // the ones not yet run, must read Stopping.
            Assert.Equal(1, reports);
            Assert.All(rows, r => Assert.Equal(DiagnosticStatus.Stopping, r.DiagnosticStatus));
            Assert.Empty(VolumeFiles(m));
            Assert.True(FindButton(panel, ApplicationResources.btnScan_Text).Enabled);
            Assert.True(form.cbDrive.Enabled);
        }
    }

    [Fact]
    public void FullScansThroughToolboxFunctionsPass()
    {
        using (TestMachine m = TestMachine.Small())
        {
            List<int> progress = new List<int>();
            long largest = 0;
            // Volume E is measured at every report, so the peak written by the data integrity scan
            // is seen before its files are removed.
            Drive.ProgressUpdateHandler watch = (s, p) =>
            {
                progress.Add(p);
                largest = Math.Max(largest, VolumeFiles(m).Sum(f => new FileInfo(f).Length));
            };
            // ScanProgress is static, so the handler is removed in the finally block to keep it
            // out of later tests.
            ToolboxFunctions.ScanProgress += watch;
            try
            {
                Assert.Equal(DiagnosticStatus.PASSED, ToolboxFunctions.RunDriveReadScan(0, true));
                // The count is taken before the data integrity scan adds reports of its own.
                Assert.Equal(32, progress.Count);
                Assert.Equal(DiagnosticStatus.PASSED, ToolboxFunctions.RunDriveDataIntegrityScan(0, true));
            }
            finally
            {
                ToolboxFunctions.ScanProgress -= watch;
            }
            // 90% of the 27 MB free space was written, then removed.
            Assert.True(largest > 24L << 20, largest.ToString());
            Assert.Empty(VolumeFiles(m));
        }
    }

    [Fact]
    public void UnreadableSectorFailsTheReadScan()
    {
        using (TestMachine m = TestMachine.Small())
        {
            m.SetDisk(0, "unreadable", "40000");
            // With sector 40000 unreadable, both the raw scan and the panel's read scan row must
            // report failure.
            Assert.Equal(DiagnosticStatus.ERROR_FAILED, ToolboxFunctions.RunDriveReadScan(0, false));

            DiagnosticFastReadScan row = new DiagnosticFastReadScan();
            row.MyDrive = Drives().GetDrive(0);
            row.Execute();
            Assert.Equal("ERROR - Failed", row.Status);
        }
    }

    [Fact]
    public void DataIntegrityScanNeedsLetterPartitionAndFreeSpace()
    {
        using (TestMachine m = TestMachine.Small())
        {
            // Each step keeps the earlier faults, so the error returned shows the order of the
            // checks: partition first, then drive letter, then free space.
            m.SetDisk(0, "used", "0-7935");
            Assert.Equal(DiagnosticStatus.ERROR_NO_FREE_SPACE, ToolboxFunctions.RunDriveDataIntegrityScan(0, false));

            m.SetDisk(0, "letter", null);
            Assert.Equal(DiagnosticStatus.ERROR_NO_DRIVE_LETTER, ToolboxFunctions.RunDriveDataIntegrityScan(0, false));
            DiagnosticFastDataIntegrityScan row = new DiagnosticFastDataIntegrityScan();
            row.MyDrive = Drives().GetDrive(0);
            // Without a letter the data integrity row refuses to run, while a read scan row on the
            // same drive can still run.
            Assert.False(row.CanRun());
            Assert.True(new DiagnosticFastReadScan { MyDrive = row.MyDrive }.CanRun());

            m.SetDisk(0, "partition", null);
            Assert.Equal(DiagnosticStatus.ERROR_NO_PARTITION, ToolboxFunctions.RunDriveDataIntegrityScan(0, false));
        }
    }
}
