// Stand-in for Windows' storage stack (storage/disk/volume IOCTLs, CSMI) answering from the machine folder's disks/*.txt.
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// What Windows' storage queries tell of one physical drive (STORAGE_DEVICE_DESCRIPTOR, SCSI
/// address, drive layout, volume extents, seek penalty).
/// </summary>
public class PhysicalDiskInfo
{
    public int Number;
    public string BusType;
    public int Port;
    public string Driver;
    public int ControllerNumber = -1;
    public long SASAddress;
    public string RAIDVolume;
    public bool HasPartition;
    public long PartitionOffset;
    public long PartitionLength;
    public string Letter = " ";
    public string FileSystem;
    public bool IsDynamic;
    public bool IsBoot;
    public string Model;
    public string Serial;
    public string Firmware;
    public long SizeBytes;
    public bool NoSeekPenalty;
}

public static unsafe class StorageStack
{
    /// <summary>
    /// Numbers of the disks/&lt;n&gt;.txt descriptions, ascending.
    /// </summary>
    public static List<int> DiskNumbers()
    {
        List<int> numbers = new List<int>();
        string folder = Machine.PathOf("disks");
        int n;

        if (Directory.Exists(folder))
        {
            foreach (string file in Directory.GetFiles(folder, "*.txt"))
            {
                if (int.TryParse(Path.GetFileNameWithoutExtension(file), out n))
                {
                    numbers.Add(n);
                }
            }
        }
        numbers.Sort();
        return numbers;
    }

    public static string DiskFile(int number)
    {
        return "disks/" + number + ".txt";
    }

    internal static long ParseLong(string text)
    {
        text = text.Trim();
        return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt64(text.Substring(2), 16) : long.Parse(text);
    }

    /// <summary>
    /// All physical drives, CSMI members included (ControllerNumber &gt;= 0 for those).
    /// </summary>
    public static List<PhysicalDiskInfo> Disks()
    {
        List<PhysicalDiskInfo> disks = new List<PhysicalDiskInfo>();
        Dictionary<string, string> d;
        PhysicalDiskInfo p;
        string[] partition;

        foreach (int n in DiskNumbers())
        {
            d = Machine.Read(DiskFile(n));
            p = new PhysicalDiskInfo();
            p.Number = n;
            p.BusType = Machine.Get(d, "bus", "SATA");
            p.Port = int.Parse(Machine.Get(d, "port", "0"));
            p.Driver = Machine.Get(d, "driver", "msahci");
            p.ControllerNumber = int.Parse(Machine.Get(d, "csmi", "-1"));
            p.SASAddress = ParseLong(Machine.Get(d, "sas", "0"));
            p.RAIDVolume = Machine.Get(d, "raid", null);
            partition = Machine.Get(d, "partition", "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            p.HasPartition = partition.Length == 2;
            if (p.HasPartition)
            {
                p.PartitionOffset = ParseLong(partition[0]) * 512;
                p.PartitionLength = ParseLong(partition[1]) * 512;
                p.Letter = Machine.Get(d, "letter", " ").TrimEnd(':', '\\');
                p.FileSystem = Machine.Get(d, "fs", "RAW");
            }
            p.IsDynamic = Machine.Get(d, "dynamic", "0") == "1";
            p.IsBoot = Machine.Get(d, "boot", "0") == "1";
            p.Model = Machine.Get(d, "model", "");
            p.Serial = Machine.Get(d, "serial", "");
            p.Firmware = Machine.Get(d, "firmware", "");
            p.SizeBytes = ParseLong(Machine.Get(d, "sectors", "0")) * 512;
            p.NoSeekPenalty = Machine.Get(d, "ssd", "0") == "1";
            disks.Add(p);
        }
        return disks;
    }

    /// <summary>
    /// IOCTL_ATA_PASS_THROUGH to \\.\PhysicalDrive&lt;n&gt;: only ATA/SATA drives.
    /// </summary>
    public static bool AtaPassThrough(int physicalDrive, byte* previousTaskFile, byte* currentTaskFile, byte* data, uint dataBytes, int flags)
    {
        string bus = Machine.Get(Machine.Read(DiskFile(physicalDrive)), "bus", "SATA");

        // USB and 1394 drives take ATA commands through SCSI only
        if (bus == "USB" || bus == "1394")
        {
            return false;
        }
        return ScsiAtaPassThrough(physicalDrive, previousTaskFile, currentTaskFile, data, dataBytes, flags);
    }

    /// <summary>
    /// ATA through SCSI pass-through (SAT): ATA, SATA, USB and 1394 drives visible to Windows (not
    /// hidden behind a CSMI controller).
    /// </summary>
    public static bool ScsiAtaPassThrough(int physicalDrive, byte* previousTaskFile, byte* currentTaskFile, byte* data, uint dataBytes, int flags)
    {
        Dictionary<string, string> d = Machine.Read(DiskFile(physicalDrive));
        string bus = Machine.Get(d, "bus", "SATA");

        if (d.ContainsKey("csmi") || (bus != "ATA" && bus != "SATA" && bus != "USB" && bus != "1394"))
        {
            return false;
        }
        return AtaDevice.Execute(physicalDrive, previousTaskFile, currentTaskFile, data, dataBytes);
    }

    public static List<int> CsmiControllers()
    {
        List<int> controllers = new List<int>();
        foreach (PhysicalDiskInfo p in Disks())
        {
            if (p.ControllerNumber >= 0 && !controllers.Contains(p.ControllerNumber))
            {
                controllers.Add(p.ControllerNumber);
            }
        }
        controllers.Sort();
        return controllers;
    }

    public static List<long> CsmiPhyInfo(int controller)
    {
        List<long> addresses = new List<long>();
        foreach (PhysicalDiskInfo p in Disks())
        {
            if (p.ControllerNumber == controller)
            {
                addresses.Add(p.SASAddress);
            }
        }
        return addresses;
    }

    /// <summary>
    /// Driver name of the controller (null when there is no such controller).
    /// </summary>
    public static string CsmiDriverName(int controller)
    {
        foreach (PhysicalDiskInfo p in Disks())
        {
            if (p.ControllerNumber == controller)
            {
                return p.Driver;
            }
        }
        return null;
    }

    public static bool CsmiAtaPassThrough(int controller, long sasAddress, byte* previousTaskFile, byte* currentTaskFile, byte* data, uint dataBytes, int flags)
    {
        foreach (PhysicalDiskInfo p in Disks())
        {
            if (p.ControllerNumber == controller && p.SASAddress == sasAddress)
            {
                return AtaDevice.Execute(p.Number, previousTaskFile, currentTaskFile, data, dataBytes);
            }
        }
        return false;
    }

    private static PhysicalDiskInfo FindVolume(string letter)
    {
        letter = letter.Trim().TrimEnd(':', '\\', '/').ToUpperInvariant();
        foreach (PhysicalDiskInfo p in Disks())
        {
            if (p.HasPartition && p.Letter.ToUpperInvariant() == letter && letter.Length == 1)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// The folder standing for the volume's root ("E:\"), created on first use; null when no such volume.
    /// </summary>
    public static string VolumeRoot(string letter)
    {
        string root;

        if (FindVolume(letter) == null)
        {
            return null;
        }
        root = Machine.PathOf(Path.Combine("volumes", letter.Trim().Substring(0, 1).ToUpperInvariant()));
        Directory.CreateDirectory(root);
        return root;
    }

    public static bool GetDiskFreeSpace(string letter, out ulong totalBytes, out ulong freeBytes)
    {
        long offset;
        int sectorsPerCluster;
        bool[] bitmap = GetVolumeBitmap(letter, out offset, out sectorsPerCluster);

        totalBytes = 0;
        freeBytes = 0;
        if (bitmap == null)
        {
            return false;
        }
        foreach (bool used in bitmap)
        {
            freeBytes += used ? 0UL : (ulong)sectorsPerCluster * 512;
        }
        totalBytes = (ulong)bitmap.LongLength * (ulong)sectorsPerCluster * 512;
        return true;
    }

    /// <summary>
    /// FSCTL_GET_VOLUME_BITMAP: clusters in the description's used= ranges, then the files of the
    /// volume folder laid into the first free clusters.
    /// </summary>
    public static bool[] GetVolumeBitmap(string letter, out long partitionOffsetSectors, out int sectorsPerCluster)
    {
        PhysicalDiskInfo p = FindVolume(letter);
        Dictionary<string, string> d;
        bool[] bitmap;
        long clusterBytes;
        long next = 0;
        long need;

        partitionOffsetSectors = 0;
        sectorsPerCluster = 8;
        if (p == null)
        {
            return null;
        }
        d = Machine.Read(DiskFile(p.Number));
        partitionOffsetSectors = p.PartitionOffset / 512;
        sectorsPerCluster = int.Parse(Machine.Get(d, "cluster", "8"));
        bitmap = new bool[p.PartitionLength / 512 / sectorsPerCluster];
        foreach (long[] range in Ranges(Machine.Get(d, "used", "")))
        {
            for (long c = range[0]; c <= range[1] && c < bitmap.LongLength; c++)
            {
                bitmap[c] = true;
            }
        }
        clusterBytes = sectorsPerCluster * 512L;
        foreach (string file in Directory.GetFiles(VolumeRoot(letter), "*", SearchOption.AllDirectories))
        {
            // The file's clusters, rounded up, take the next free ones
            need = (new FileInfo(file).Length + clusterBytes - 1) / clusterBytes;
            while (need > 0 && next < bitmap.LongLength)
            {
                if (!bitmap[next])
                {
                    bitmap[next] = true;
                    need--;
                }
                next++;
            }
        }
        return bitmap;
    }

    /// <summary>
    /// "a-b,c,..." as inclusive ranges.
    /// </summary>
    internal static List<long[]> Ranges(string text)
    {
        List<long[]> ranges = new List<long[]>();
        string[] ends;

        foreach (string part in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            ends = part.Split('-');
            ranges.Add(new long[] { ParseLong(ends[0]), ParseLong(ends[ends.Length - 1]) });
        }
        return ranges;
    }
}
