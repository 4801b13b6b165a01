/*
 * Tests the system configuration panel and ToolboxFunctions on a sample machine. Its OS, product
 * type and battery count come from machine.txt, its services from services.txt, and its settings
 * from the Mono registry. xUnit makes a new instance for every test, so each test gets a fresh
 * TestMachine from the field initializer, and Dispose removes the machine and the registry keys
 * that Setup writes. ScanAndShowRows waits until the panel's Workers dictionary is empty before
 * returning the grid's rows, and private members are reached by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IntelSSDConfigurationToolkit.Applications;
using Microsoft.Win32;
using Xunit;
using static TestMachine;

public class SysConfigTests : IDisposable
{
    const string Prefetch = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters";
    const string RstPort0 = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\iaStor\Parameters\Port0";
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
    TestMachine machine = new TestMachine();

    /// <summary>
    /// The variable is only set when it is missing, so a value given from outside is kept.
    /// </summary>
    static SysConfigTests()
    {
        // Mono's registry takes this path at its first use, so the keys written here stay in a temp folder.
        if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ssdtb-registry"));
    }

    /// <summary>
    /// The sample machine with its SSDs only (disk 0 on an RST port when rst), SysMain and EMDMgmt
    /// enabled, the prefetch values set and DIPM off.
    /// </summary>
    void Setup(string os, string producttype, int batteries, bool rst)
    {
        // Disks 1 and 3 are removed so only the SSDs remain.
        machine.RemoveDisk(1); machine.RemoveDisk(3);
        // Puts disk 0 on the iaStor driver, whose Port0 key holds the DIPM value.
        if (rst) machine.SetDisk(0, "driver", "iaStor");
        machine.Set("machine.txt", "os", os);
        machine.Set("machine.txt", "producttype", producttype);
        machine.Set("machine.txt", "batteries", batteries.ToString());
        Registry.SetValue(Prefetch, "EnableSuperfetch", 3);
        Registry.SetValue(Prefetch, "EnablePrefetcher", 3);
        Registry.SetValue(RstPort0, "DIPM", 0);
    }

    public void Dispose()
    {
        machine.Dispose();
        // With false, DeleteSubKeyTree does not throw when the key is already gone.
        Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\iaStor", false);
        Registry.LocalMachine.DeleteSubKeyTree(@"System\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters", false);
    }

    static object Field(object o, Type type, string name)
    {
        // Only non-public instance fields declared on type are found; an unknown name makes
        // GetField return null, and GetValue then throws.
        return type.GetField(name, Hidden).GetValue(o);
    }

    /// <summary>
    /// Opens the window, which scans the drives, and waits until every row has its state.
    /// </summary>
    static IList<SystemConfigurationsWrapper> ScanAndShowRows(MainForm form)
    {
        Scanned(form);
        IDictionary workers = (IDictionary)Field(form.pnlSystemConfigurations, typeof(SystemConfigurationsPanel), "Workers");
        // The rows are read only once every background worker has finished.
        Pump(() => workers.Count == 0);
        return ((SystemConfigurationsGrid)Field(form.pnlSystemConfigurations, typeof(SystemConfigurationsPanel), "gridConfig")).Attributes;
    }

    static string ToolsRow(MainForm form)
    {
        return ((IntelSSDToolbox.SystemConfigurations)Field(form.pnlTools, typeof(ToolsPanel), "SystemConfigurator")).Status;
    }

    /// <summary>
    /// The colour that the grid gives a row's recommended action.
    /// </summary>
    static Color ActionColour(MainForm form, int row)
    {
        SystemConfigurationsGrid grid = (SystemConfigurationsGrid)Field(form.pnlSystemConfigurations, typeof(SystemConfigurationsPanel), "gridConfig");
        // Builds the formatting arguments for the recommended-action cell of the row, with a new,
        // empty style for the handler to fill in.
        DataGridViewCellFormattingEventArgs e = new DataGridViewCellFormattingEventArgs(grid.Columns["recommendedAction_"].Index, row, null, typeof(string), new DataGridViewCellStyle());
        typeof(SystemConfigurationsGrid).GetMethod("StyledGrid_CellFormatting", Hidden).Invoke(grid, new object[] { grid, e });
        // Whatever colour the handler set is read back; if it sets none, this is Color.Empty.
        return e.CellStyle.ForeColor;
    }

    [Fact]
    public void OptimizeOnAPortableServer2008MachineAppliesEachRowAndTheToolsRowTurnsOptimal()
    {
        // Product type 3 on SERVER2008 with one battery and disk 0 on RST.
        Setup("SERVER2008", "3", 1, true);
        // Removing disk 2, the RST RAID member, removes the write-cache row.
        machine.RemoveDisk(2);
        using (MainForm form = new MainForm())
        {
            IList<SystemConfigurationsWrapper> rows = ScanAndShowRows(form);

            AssertRightBorder(form.pnlSystemConfigurations, (Control)Field(form.pnlSystemConfigurations, typeof(SystemConfigurationsPanel), "gridConfig"));
            // No RST RAID array: the write cache row is gone; SuperFetch, ReadyBoost, DIPM, defrag remain.
            Assert.Equal(4, rows.Count);
            // The states are, in order: SuperFetch and ReadyBoost enabled, DIPM disabled, defrag
            // enabled.
            Assert.Equal(new[] { ApplicationResources.ConfigurationEnabled, ApplicationResources.ConfigurationEnabled,
                ApplicationResources.ConfigurationDisabled, ApplicationResources.ConfigurationEnabled },
                new[] { rows[0].State, rows[1].State, rows[2].State, rows[3].State });

            MethodInfo click = typeof(SystemConfigurationsPanel).GetMethod("lnkOptimize_Click", Hidden);
            // DIPM last: its row (Warn) alone keeps the tools row not optimal. A row that offers
            // Optimize reads red, and green once applied.
            foreach (int i in new[] { 0, 1, 3, 2 })
            {
                Assert.Equal(ApplicationResources.Diagnostic_systemConfig_status_NOToptimal, ToolsRow(form));
                Assert.Equal(ApplicationResources.SysConfig_Optimize, rows[i].ActionLink);
                Assert.Equal(Color.Red, ActionColour(form, i));
                // Column 3 of row i is the action link.
                click.Invoke(form.pnlSystemConfigurations, new object[] { null, new DataGridViewCellEventArgs(3, i) });
                Assert.Equal(string.Empty, rows[i].ActionLink);
                Assert.Equal(Color.Green, ActionColour(form, i));
            }

            Assert.Equal(ApplicationResources.ConfigurationDisabled, rows[0].State);
            Assert.Equal(ApplicationResources.ConfigurationEnabled, rows[2].State);
            Assert.Equal(ApplicationResources.Diagnostic_systemConfig_status_optimal, ToolsRow(form));
        }
        // Checked after the form is disposed: the optimizations stay in the service list, the
        // registry and machine.txt.
        Assert.Equal(new[] { "SysMain Disabled Stopped", "EMDMgmt Disabled Stopped", "VSS Manual Stopped" }, Machine.Lines("services.txt").ToArray());
        Assert.Equal(0, Registry.GetValue(Prefetch, "EnableSuperfetch", null));
        Assert.Equal(0, Registry.GetValue(Prefetch, "EnablePrefetcher", null));
        Assert.Equal(1, Registry.GetValue(RstPort0, "DIPM", null));
        Assert.Equal("disabled", machine.Read("machine.txt")["defrag"]);

        // ToolboxFunctions reads the same states.
        Assert.Equal(new[] { "Disabled", "Disabled", "Disabled", "DIPM Enabled" }, new[] { ToolboxFunctions.SuperFetchStatus(),
            ToolboxFunctions.ReadyBoostStatus(), ToolboxFunctions.ScheduledDefragStatus(), ToolboxFunctions.DIPMStatus() });
    }

    [Fact]
    public void OnADesktopWin7MachineDefragAndDipmDoNotApplyAndThePrefetchValueKeepsSuperFetchEnabled()
    {
        // WIN7 with product type 1, no batteries and no disk on RST.
        Setup("WIN7", "1", 0, false);
        // Only SysMain is listed, so the EMDMgmt service is missing and ReadyBoost reports it as
        // not found.
        File.WriteAllText(machine.PathOf("services.txt"), "SysMain Disabled Stopped\n");
        Registry.SetValue(Prefetch, "EnablePrefetcher", 0);
        using (MainForm form = new MainForm())
        {
            IList<SystemConfigurationsWrapper> rows = ScanAndShowRows(form);

            // The RST RAID member (disk 2) keeps the write cache row.
            Assert.Equal(new[] { DiagnosticStatus.ServiceDisabled, DiagnosticStatus.NotApplicable, DiagnosticStatus.NotApplicable,
                DiagnosticStatus.Deferred, DiagnosticStatus.NotApplicable }, new[] { rows[0].Status, rows[1].Status, rows[2].Status, rows[3].Status, rows[4].Status });
            Assert.Equal(ApplicationResources.Diagnostic_systemConfig_status_NOToptimal, ToolsRow(form));
        }
        Assert.Equal(new[] { "Enabled", "Service not found", "Not applicable", "Not applicable" }, new[] { ToolboxFunctions.SuperFetchStatus(),
            ToolboxFunctions.ReadyBoostStatus(), ToolboxFunctions.ScheduledDefragStatus(), ToolboxFunctions.DIPMStatus() });
        // OptimizeSuperFetch returns Disabled, while defrag is not applicable and is left enabled
        // in machine.txt.
        Assert.Equal(new[] { "Disabled", "Not applicable" }, new[] { ToolboxFunctions.OptimizeSuperFetch(), ToolboxFunctions.OptimizeScheduledDefrag() });
        Assert.Equal("enabled", machine.Read("machine.txt")["defrag"]);
    }
}
