using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Finds the drives of the system and holds them in Drives, in drive-list order.
/// </summary>
public partial class DriveManager
{
    public List<Drive> Drives = new List<Drive>();

    public Drive GetDrive(int index)
    {
        if (index < 0 || index >= Drives.Count)
        {
            return null;
        }
        return Drives[index];
    }

    /// <summary>
    /// The drive's row of the drive list, as DriveEntry writes it ("" past the end).
    /// </summary>
    public string ToString(int index)
    {
        Drive drive = GetDrive(index);
        DriveDescription info;

        if (drive == null)
        {
            return "";
        }
        info = drive.Info;
        return new DriveEntry(info.Letter[0], info.Number, info.SerialNumber, info.Firmware, info.ModelNumber, info.Bus,
            info.IsIntel, info.IsOS, info.IsConnectable, info.IsTrimmable, (Int32)info.Capacity).ToString();
    }

    /// <summary>
    /// The whole drive list, one row a line.
    /// </summary>
    public override string ToString()
    {
        List<string> rows = new List<string>();

        for (int i = 0; i < Drives.Count; i++)
        {
            rows.Add(ToString(i));
        }
        return String.Join(Environment.NewLine, rows.ToArray());
    }

    public void CreateDriveCollection()
    {
        CreateDriveCollection(null, null);
    }

    /// <summary>
    /// Scans the physical drives, then the drives behind each CSMI (RST) controller; the command set
    /// follows the bus. Stops early when the BackgroundWorker sender is cancelled.
    /// </summary>
    public void CreateDriveCollection(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker worker = sender as BackgroundWorker;
        List<Drive> drives = new List<Drive>();
        List<PhysicalDiskInfo> disks = StorageStack.Disks();
        CSMIInfo csmi;

        foreach (PhysicalDiskInfo disk in disks)
        {
            if (worker != null && worker.CancellationPending)
            {
                break;
            }
            // Drives behind a CSMI controller are reached through the controller below.
            if (disk.ControllerNumber >= 0)
            {
                continue;
            }
            if (disk.BusType == "ATA" || disk.BusType == "SATA")
            {
                drives.Add(Describe(disk, new ATA_ATAPassthrough(disk.Number), "ATA_PASS_THROUGH"));
            }
            else if (disk.BusType == "USB" || disk.BusType == "1394")
            {
                drives.Add(Describe(disk, new ATA_SCSIPassthrough(disk.Number), "SCSI_PASS_THROUGH"));
            }
            else
            {
                drives.Add(Describe(disk, null, "None"));
            }
        }
        foreach (int controller in StorageStack.CsmiControllers())
        {
            csmi = new CSMIInfo(controller);
            foreach (PhysicalDiskInfo disk in disks)
            {
                if (worker != null && worker.CancellationPending)
                {
                    break;
                }
                // The drives the controller reports
                if (csmi.Info.IsValid && disk.ControllerNumber == controller && csmi.Info.SASAddresses.Contains(disk.SASAddress))
                {
                    drives.Add(Describe(disk, new CSMI_ATA(controller, disk.SASAddress), "CSMI"));
                }
            }
        }
        if (worker != null && worker.CancellationPending)
        {
            e.Cancel = true;
        }
        Drives = drives;
    }

    /// <summary>
    /// ATA string of IDENTIFY data: two characters a word, the first in the high byte.
    /// </summary>
    public static unsafe string AtaString(byte* identify, int word, int length)
    {
        char[] text = new char[length];

        for (int i = 0; i < length; i++)
        {
            text[i] = (char)identify[word * 2 + (i ^ 1)];
        }
        return new String(text).Trim();
    }

    /// <summary>
    /// Builds a drive from what the storage stack says of it and, when its command set answers
    /// IDENTIFY, from the identify data. Capacity is in (decimal) GB; MaxLBA is the LBA count.
    /// </summary>
    private unsafe Drive Describe(PhysicalDiskInfo disk, CommandSet commandSet, string method)
    {
        DriveDescription info = new DriveDescription();
        Drive drive = new Drive(info, commandSet);
        FunctionsSupported functions = drive.SupportedFunctions;
        byte[] id = new byte[512];
        ushort[] w = new ushort[256];

        info.Number = disk.Number;
        info.Letter = disk.Letter;
        info.HasPartition = disk.HasPartition;
        info.StartingOffset = disk.PartitionOffset;
        info.IsNTFS = disk.FileSystem == "NTFS";
        info.IsDynamic = disk.IsDynamic;
        info.IsOS = disk.IsBoot;
        info.ControllerNumber = disk.ControllerNumber;
        info.SASAddress = disk.SASAddress;
        info.PortNumber = disk.Port;
        info.Bus = disk.BusType;
        info.IsCSMI = method == "CSMI";
        info.IsRAIDVolume = disk.RAIDVolume != null;
        if (info.IsRAIDVolume)
        {
            info.MyRAIDDescription = new RAIDDescription();
            info.MyRAIDDescription.RAIDName = disk.RAIDVolume;
        }
        info.IsRST = disk.Driver.StartsWith("iaStor", StringComparison.OrdinalIgnoreCase);
        info.IsMSAHCI = String.Equals(disk.Driver, "msahci", StringComparison.OrdinalIgnoreCase);
        info.PassThroughMethod = method;
        info.CommandSet = "None";
        info.SectorSize = 512;
        info.ModelNumber = disk.Model;
        info.SerialNumber = disk.Serial;
        info.Firmware = disk.Firmware;
        info.MaxLBA = (UInt64)disk.SizeBytes / 512;
        info.IsHDD = !disk.NoSeekPenalty;

        fixed (byte* p = id)
        {
            info.IsConnectable = commandSet != null && commandSet.IdentifyDevice(p);
            if (info.IsConnectable)
            {
                Buffer.BlockCopy(id, 0, w, 0, 512);
                info.CommandSet = "ATA";
                info.ModelNumber = AtaString(p, 27, 40);
                info.SerialNumber = AtaString(p, 10, 20);
                info.Firmware = AtaString(p, 23, 8);
                // The 48-bit LBA count when 48-bit addressing is supported, else the 28-bit one
                if ((w[83] & 0x400) != 0)
                {
                    info.MaxLBA = w[100] | (UInt64)w[101] << 16 | (UInt64)w[102] << 32 | (UInt64)w[103] << 48;
                }
                else
                {
                    info.MaxLBA = w[60] | (UInt64)w[61] << 16;
                }
                info.IsTrimmable = (w[169] & 1) != 0;
                info.TrimSize = (UInt16)Math.Min(w[105] * 64, 65535);
                info.IsSecurityFrozen = (w[128] & 8) != 0;
                info.IsHDD = w[217] != 1;
                functions.Smart = (w[82] & 1) != 0 && (w[85] & 1) != 0;
                functions.SecureErase = (w[82] & 2) != 0 && !info.IsCSMI;
            }
        }
        info.Capacity = info.MaxLBA * 512 / 1e9;
        info.IsIntel = info.ModelNumber.StartsWith("INTEL", StringComparison.Ordinal);

        functions.ID = info.IsConnectable;
        functions.ReadScan = info.IsConnectable;
        // The data-integrity scan writes files, so it needs a volume letter.
        functions.FitnessTest = info.IsConnectable && info.Letter != " ";
        functions.Trim = info.IsTrimmable && !info.IsCSMI && info.Letter != " " && info.IsNTFS && !info.IsDynamic;
        return drive;
    }

    /// <summary>
    /// True when the system holds both SSDs and hard disks.
    /// </summary>
    public bool IsMultiDriveTypeSystem()
    {
        int hdds = 0;

        foreach (Drive drive in Drives)
        {
            if (drive.Info.IsHDD)
            {
                hdds++;
            }
        }
        return hdds > 0 && hdds < Drives.Count;
    }
}
