using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static TestMachine;

public unsafe class ToolsTests
{
    // Sample disk 0: IsIntel SSD, volume E: from LBA 2048, 8 sectors a cluster, clusters 0-262143 used:
    // the last sector of the last used cluster and the first sector after it.
    const long FreeLba = 2048 + 262144 * 8, UsedLba = FreeLba - 1;

    // An 80 GB volume with many free ranges: more than one batch of TRIM entries.
    static void LargeVolume(TestMachine m)
    {
        m.SetDisk(0, "sectors", "156301488");
        m.SetDisk(0, "partition", "2048 156299440");
    }

    static void WriteSector(TestMachine m, long lba)
    {
        using (FileStream fs = new FileStream(m.PathOf("disks/0.img"), FileMode.OpenOrCreate))
        {
            byte[] data = new byte[512];
            for (int i = 0; i < 512; i++) data[i] = 0xAB;
            fs.Seek(lba * 512, SeekOrigin.Begin);
            fs.Write(data, 0, 512);
        }
    }

    static byte ReadByte(TestMachine m, long lba)
    {
        string image = m.PathOf("disks/0.img");
        if (!File.Exists(image)) return 0;
        using (FileStream fs = new FileStream(image, FileMode.Open))
        {
            if (lba * 512 >= fs.Length) return 0;
            fs.Seek(lba * 512, SeekOrigin.Begin);
            return (byte)fs.ReadByte();
        }
    }

    /// <summary>
    /// Opens the Tools panel, selects the tool's row and presses Run, giving answer to each of the
    /// prompts that the run asks; returns the row when the run has ended.
    /// </summary>
    static ToolsWrapper Run(MainForm form, int tool, DialogResult answer, int prompts)
    {
        form.DisplayPanel(MainForm.MainFormPanels.ToolsPanel);
        IntelSSDToolbox.ToolsGrid grid = form.pnlTools.Controls.OfType<IntelSSDToolbox.ToolsGrid>().Single();
        grid.Rows[tool].Selected = true;
        // The RAID prompt opens from the run's worker, so the answers go on until the run has ended.
        Assert.Equal(prompts, Answer(delegate
        {
            FindButton(form.pnlTools, ApplicationResources.btnRun_Text).PerformClick();
            Pump(delegate { return !form.DiagnosticsRunning; });
        }, delegate(Form f) { f.DialogResult = answer; }));
        return grid.Diagnostics[tool];
    }

    [Fact]
    public void OptimizerInTheToolsPanelRunsOnlyWhenConfirmed()
    {
        using (TestMachine m = new TestMachine())
        using (MainForm form = Scanned(new MainForm()))
        {
            WriteSector(m, UsedLba);
            WriteSector(m, FreeLba);
            // The first sector of the free run's second TRIM entry (at most 65535 sectors an entry).
            WriteSector(m, FreeLba + 65535);
            Assert.Equal(DiagnosticStatus.TrimAbortedByUser, Run(form, 0, DialogResult.Cancel, 1).DiagnosticStatus);
            Assert.Equal(0xAB, ReadByte(m, FreeLba));
            Assert.Equal("Passed", Run(form, 0, DialogResult.OK, 1).Status);
            Assert.Equal(0xAB, ReadByte(m, UsedLba));
            Assert.Equal(0, ReadByte(m, FreeLba));
            Assert.Equal(0, ReadByte(m, FreeLba + 65535));
        }
    }

    [Fact]
    public void SecureEraseInTheToolsPanelErasesAndRebuildsTheDriveList()
    {
        using (TestMachine m = new TestMachine())
        {
            m.SetDisk(0, "partition", null);
            m.SetDisk(0, "letter", null);
            WriteSector(m, UsedLba);
            using (MainForm form = Scanned(new MainForm()))
            {
                List<int> selected = new List<int>();
                form.cbDrive.SelectedIndexChanged += delegate { selected.Add(form.cbDrive.SelectedIndex); };
                Run(form, 2, DialogResult.OK, 1);
                Assert.Equal(0, ReadByte(m, UsedLba));
                Assert.False(m.Read("disks/0.txt").ContainsKey("password"));
                Assert.Equal(new[] { -1, 0 }, selected);
                Assert.Equal(4, form.cbDrive.Items.Count);
            }
        }
    }

    [Fact]
    public void OptimizerOnRaidMemberAsksTheRaidPromptThenTrims()
    {
        using (TestMachine m = new TestMachine())
        {
            m.SetDisk(0, "raid", "Volume0");
            WriteSector(m, FreeLba);
            Assert.Equal(DiagnosticStatus.ERROR_RAID_DETECTED, ToolboxFunctions.RunOptimizer(0, false));
            Assert.Equal(0xAB, ReadByte(m, FreeLba));
            using (MainForm form = Scanned(new MainForm()))
            {
                Assert.Equal("Passed", Run(form, 0, DialogResult.OK, 2).Status);
            }
            Assert.Equal(0, ReadByte(m, FreeLba));
        }
    }

    [Fact]
    public void OptimizerRefusedWhenVssIsDisabled()
    {
        using (TestMachine m = new TestMachine())
        {
            File.WriteAllText(m.PathOf("services.txt"), "VSS Disabled Stopped\n");
            Assert.Equal(DiagnosticStatus.ERROR_VSS_DISABLED, ToolboxFunctions.RunOptimizer(0, false));
        }
    }

    [Fact]
    public void SecureEraseRefusesAPartitionedDrive()
    {
        using (TestMachine m = new TestMachine())
        {
            WriteSector(m, UsedLba);
            SecureErase erase = new SecureErase();
            erase.MyDrive = Drives().GetDrive(0);
            erase.Execute(false);

            Assert.Equal(DiagnosticStatus.ERROR_PARTITION_FOUND, erase.DiagnosticStatus);
            Assert.Equal(DiagnosticStatus.ERROR_PARTITION_FOUND, ToolboxFunctions.RunSecureErase(0));
            Assert.Equal(0xAB, ReadByte(m, UsedLba));
        }
    }

    [Fact]
    public void SecureEraseRefusesAFrozenDriveAndSendsItToStandby()
    {
        using (TestMachine m = new TestMachine())
        {
            m.SetDisk(0, "partition", null);
            m.SetDisk(0, "frozen", "1");
            WriteSector(m, UsedLba);

            Assert.Equal(DiagnosticStatus.ERROR_SECURITY_FROZEN, ToolboxFunctions.RunSecureErase(0));
            Assert.Equal("1", m.Read("disks/0.txt")["standby"]);
            Assert.Equal(0xAB, ReadByte(m, UsedLba));
        }
    }

    /// <summary>
    /// Records the entry count of each Trim call; stops the drive at the call StopAt.
    /// </summary>
    class Recorder : CommandSet
    {
        public List<int> Calls = new List<int>();
        public Drive Drive;
        public int StopAt = -1;

        public override bool Trim(_TRIM_PAIR* trimPair, UInt16 TrimSize, UInt32 BytesPerSector, UInt64 MaxLBA)
        {
            Calls.Add(TrimSize);
            if (Calls.Count == StopAt) Drive.Stop();
            return true;
        }
    }

    static Recorder TrimWith(ushort trimSize, int stopAt, out DiagnosticStatus status)
    {
        Recorder recorder = new Recorder { StopAt = stopAt };
        recorder.Drive = new Drive(new DriveDescription { Letter = "E", TrimSize = trimSize, SectorSize = 512, MaxLBA = 156301488 }, recorder);
        status = recorder.Drive.Trim(true);
        return recorder;
    }

    [Fact]
    public void TrimSendsBatchesOfAtMostTrimSizeEntriesAndStopsBetweenThem()
    {
        using (TestMachine m = new TestMachine())
        {
            LargeVolume(m);
            DiagnosticStatus status;

            Recorder recorder = TrimWith(1000, -1, out status);
            Assert.Equal(DiagnosticStatus.PASSED, status);
            // No batch holds more than 1000 entries, and no more batches go than the entries need.
            Assert.Equal((recorder.Calls.Sum() + 999) / 1000, recorder.Calls.Count);
            Assert.Equal(1000, recorder.Calls.Max());

            // A drive that reports no batch size gets 64 entries a call.
            Assert.Equal(64, TrimWith(0, -1, out status).Calls[0]);

            recorder = TrimWith(64, 2, out status);
            Assert.Equal(DiagnosticStatus.STOPPED, status);
            Assert.Equal(2, recorder.Calls.Count);
        }
    }
}
