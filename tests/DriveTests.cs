/*
 * Checks what DriveManager makes of the disks of the simulated machine: the drive list text, the
 * pass-through method chosen by bus, the identify fields, the supported functions, the raw
 * IDENTIFY and SMART buffers, and cancellation. Tests change a disk with SetDisk and then build a
 * fresh manager with Drives(). The class is unsafe because the buffer test uses stackalloc and
 * byte pointers.
 */
using System;
using System.ComponentModel;
using Xunit;
using static TestMachine;

public unsafe class DriveTests
{
    [Fact]
    public void DriveListShowsEachDrive()
    {
        using (new TestMachine())
        {
            // The default machine has four disks, and only the first has a partition, with letter
            // E.
            Assert.Equal(String.Join(Environment.NewLine, new string[] { "E : INTEL SAMPLE SSD 080", "No Partition : SAMPLE HDD 500",
                "No Partition : SAMPLE SAS 300", "No Partition : INTEL SAMPLE SSD 120" }), ToolboxFunctions.DriveManagerDriveList());
        }
    }

    [Theory]
    [InlineData("SATA", null, "ATA_PASS_THROUGH", true)]
    [InlineData("USB", null, "SCSI_PASS_THROUGH", true)]
    [InlineData("SAS", null, "None", false)]
    [InlineData("SATA", "1", "CSMI", true)]
    public void CommandSetFollowsTheBus(string bus, string csmi, string method, bool connectable)
    {
        using (TestMachine m = new TestMachine())
        {
            m.RemoveDisk(1);
            m.RemoveDisk(2);
            m.RemoveDisk(3);
            // Disks 1 to 3 are removed so that only disk 0 is probed. A null csmi value is passed
            // as it stands, and IsCSMI must be true only when csmi is set.
            m.SetDisk(0, "bus", bus);
            m.SetDisk(0, "csmi", csmi);
            DriveDescription info = Drives().GetDrive(0).Info;
            Assert.Equal(method, info.PassThroughMethod);
            Assert.Equal(connectable, info.IsConnectable);
            // The command set is ATA for every connectable bus and None for SAS.
            Assert.Equal(connectable ? "ATA" : "None", info.CommandSet);
            Assert.Equal(csmi != null, info.IsCSMI);
        }
    }

    [Fact]
    public void IdentifyDataFillsTheDescription()
    {
        using (TestMachine m = new TestMachine())
        {
            m.SetDisk(0, "model", "INTEL SAMPLE SSD 080");
            m.SetDisk(0, "serial", "SER");
            // 6,000,000,000 sectors × 512 bytes = 3.072 × 10^12 bytes, which is the 3072.0
            // expected below, so Capacity counts 10^9-byte units.
            m.SetDisk(0, "sectors", "6000000000");
            DriveManager manager = Drives();
            DriveDescription ssd = manager.GetDrive(0).Info, hdd = manager.GetDrive(1).Info, raid = manager.GetDrive(3).Info;
            Assert.Equal(new object[] { "INTEL SAMPLE SSD 080", "SER", "FW001", 6000000000UL, 3072.0, true, false, true, false, (UInt16)512, true, "E" },
                new object[] { ssd.ModelNumber, ssd.SerialNumber, ssd.Firmware, ssd.MaxLBA, ssd.Capacity, ssd.IsIntel, ssd.IsHDD, ssd.IsTrimmable, ssd.IsSecurityFrozen, ssd.TrimSize, ssd.IsMSAHCI, ssd.Letter });
            // A disk with no partition reports a single space as its letter.
            Assert.Equal(new object[] { "HDD0000001", 976773168UL, false, true, false, true, " ", false },
                new object[] { hdd.SerialNumber, hdd.MaxLBA, hdd.IsIntel, hdd.IsHDD, hdd.IsTrimmable, hdd.IsSecurityFrozen, hdd.Letter, hdd.HasPartition });
            Assert.Equal(new object[] { true, true, "Volume0", 0, 0x4433221102000000L },
                new object[] { raid.IsRST, raid.IsRAIDVolume, raid.MyRAIDDescription.RAIDName, raid.ControllerNumber, raid.SASAddress });
        }
    }

    [Fact]
    public void SupportedFunctionsFollowTheDriveAndItsVolume()
    {
        using (TestMachine m = new TestMachine())
        {
            m.SetDisk(1, "smart", "0");
            DriveManager manager = Drives();
            // ID, Smart, Trim, ReadScan, FitnessTest, SecureErase of each drive
            Assert.Equal("111111", Functions(manager.GetDrive(0)));
            // With smart set to 0, disk 1 keeps only ID, ReadScan and SecureErase.
            Assert.Equal("100101", Functions(manager.GetDrive(1)));
            Assert.Equal("000000", Functions(manager.GetDrive(2)));
            Assert.Equal("110100", Functions(manager.GetDrive(3)));
            m.SetDisk(0, "fs", "FAT32");
            // The FAT32 file system clears only the Trim flag of disk 0; a new manager is built
            // after the change.
            Assert.Equal("110111", Functions(Drives().GetDrive(0)));
        }
    }

    private static string Functions(Drive drive)
    {
        FunctionsSupported f = drive.SupportedFunctions;
        // The flags are packed as digits in a fixed order, so a failure shows every flag at once.
        return String.Concat(f.ID ? 1 : 0, f.Smart ? 1 : 0, f.Trim ? 1 : 0, f.ReadScan ? 1 : 0, f.FitnessTest ? 1 : 0, f.SecureErase ? 1 : 0);
    }

    [Fact]
    public void ToolboxFunctionsReturnIdentifyAndSmartData()
    {
        using (TestMachine m = new TestMachine())
        {
            byte* id = stackalloc byte[512], data = stackalloc byte[512], thresholds = stackalloc byte[512];
            Assert.Equal(DiagnosticStatus.PASSED, ToolboxFunctions.GetIdentifyDeviceInfo(3, id));
            // In ATA IDENTIFY data the model number takes words 27 to 46, which is 40 characters.
            Assert.Equal("INTEL SAMPLE SSD 120", DriveManager.AtaString(id, 27, 40));
            Assert.Equal(DiagnosticStatus.PASSED, ToolboxFunctions.GetSMARTInfo(0, data, thresholds));
            // 7th attribute of disk 0: E1, raw 51200; 11th: E8 with threshold 10
            Assert.Equal(new int[] { 0xE1, 51200, 0xE8, 10 }, new int[] { data[2 + 6 * 12], data[2 + 6 * 12 + 5] | data[2 + 6 * 12 + 6] << 8, thresholds[2 + 10 * 12], thresholds[2 + 10 * 12 + 1] });
            // Disk 2 (the SAS disk) has no SMART support, and index 4 is past the last of the four
            // disks.
            Assert.Equal(DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED, ToolboxFunctions.GetSMARTInfo(2, data, thresholds));
            Assert.Equal(DiagnosticStatus.ERROR_NO_DRIVE, ToolboxFunctions.GetIdentifyDeviceInfo(4, id));
            Assert.Equal(DiagnosticStatus.ERROR_NO_DRIVE, ToolboxFunctions.GetSMARTInfo(4, data, thresholds));
        }
    }

    [Fact]
    public void CancelledScanStopsEarly()
    {
        using (TestMachine m = new TestMachine())
        {
            BackgroundWorker worker = new BackgroundWorker();
            // CancelAsync throws unless cancellation is supported, so this must be set first.
            worker.WorkerSupportsCancellation = true;
            worker.CancelAsync();
            DoWorkEventArgs e = new DoWorkEventArgs(null);
            DriveManager manager = new DriveManager();
            manager.CreateDriveCollection(worker, e);
            // Cancellation is pending before the scan starts, so the scan must set e.Cancel and
            // add no drive.
            Assert.True(e.Cancel);
            Assert.Empty(manager.Drives);
        }
    }
}
