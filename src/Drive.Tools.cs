using System;
using System.Collections.Generic;

public unsafe partial class Drive
{
    /// <summary>
    /// The password that SecureErase sets for the erase; the erase clears it again.
    /// </summary>
    const string ErasePassword = "SecureErase";

    /// <summary>
    /// TRIM of the free clusters of the drive's volume, in batches of at most TrimSize entries.
    /// A RAID member is trimmed only with forceRAID.
    /// </summary>
    public DiagnosticStatus Trim(bool forceRAID)
    {
        long partitionOffset;
        int sectorsPerCluster;
        bool[] bitmap;
        List<_TRIM_PAIR> ranges;
        _TRIM_PAIR[] batch;
        // A drive that does not report its batch size takes one 512-byte block (64 entries).
        int size = 64;

        stop_ = false;
        if (!forceRAID && RAIDCheck() == DiagnosticStatus.RAID)
        {
            return DiagnosticStatus.ERROR_RAID_DETECTED;
        }
        if (Module1.IsXPwithVSS(Info.Letter))
        {
            return DiagnosticStatus.ERROR_VSS_DATA_FOUND_XP;
        }
        if (Module1.Is2003withVSS(Info.Letter))
        {
            return DiagnosticStatus.ERROR_VSS_DATA_FOUND_SERVER2003;
        }
        bitmap = StorageStack.GetVolumeBitmap(Info.Letter, out partitionOffset, out sectorsPerCluster);
        if (bitmap == null)
        {
            return DiagnosticStatus.ERROR_FAILED;
        }
        ranges = FreeRanges(bitmap, partitionOffset, sectorsPerCluster);
        if (ranges.Count == 0)
        {
            return DiagnosticStatus.ERROR_NO_FREE_SPACE;
        }
        if (Info.TrimSize > 0)
        {
            size = Info.TrimSize;
        }
        for (int i = 0; i < ranges.Count && !stop_; i += size)
        {
            batch = ranges.GetRange(i, Math.Min(size, ranges.Count - i)).ToArray();
            fixed (_TRIM_PAIR* pairs = batch)
            {
                if (!commandSet_.Trim(pairs, (UInt16)batch.Length, (UInt32)Info.SectorSize, Info.MaxLBA))
                {
                    return DiagnosticStatus.ERROR_FAILED;
                }
            }
            OnUpdateProgress((i + batch.Length) * 100 / ranges.Count);
        }
        if (stop_)
        {
            return DiagnosticStatus.STOPPED;
        }
        return DiagnosticStatus.PASSED;
    }

    /// <summary>
    /// The runs of free clusters as TRIM entries (LBA in the low 48 bits, sector count in the high
    /// 16), a run longer than 65535 sectors split over several entries.
    /// </summary>
    public static List<_TRIM_PAIR> FreeRanges(bool[] bitmap, long partitionOffset, int sectorsPerCluster)
    {
        List<_TRIM_PAIR> ranges = new List<_TRIM_PAIR>();
        int start = 0;
        int end;
        UInt64 lba;
        UInt64 left;
        UInt64 count;

        while (start < bitmap.Length)
        {
            // The run of clusters in the same state as the first one
            end = start;
            while (end < bitmap.Length && bitmap[end] == bitmap[start])
            {
                end++;
            }
            if (!bitmap[start])
            {
                lba = (UInt64)(partitionOffset + (long)start * sectorsPerCluster);
                left = (UInt64)(end - start) * (UInt64)sectorsPerCluster;
                while (left > 0)
                {
                    count = Math.Min(left, 0xFFFF);
                    ranges.Add(new _TRIM_PAIR(lba, (UInt16)count));
                    left -= count;
                    lba += count;
                }
            }
            start = end;
        }
        return ranges;
    }

    /// <summary>
    /// RAID for a member of a RAID volume, else NonRAID.
    /// </summary>
    public DiagnosticStatus RAIDCheck()
    {
        return Info.IsRAIDVolume ? DiagnosticStatus.RAID : DiagnosticStatus.NonRAID;
    }

    /// <summary>
    /// ATA security erase: set the password, erase prepare, erase unit; a frozen drive refuses the
    /// commands. On a failed erase the password is taken off again.
    /// </summary>
    public DiagnosticStatus SecureErase()
    {
        if (!commandSet_.SecurityEnable(ErasePassword))
        {
            return DiagnosticStatus.ERROR_FAILED;
        }
        if (!commandSet_.ErasePrepare() || !commandSet_.EraseUnit(ErasePassword))
        {
            commandSet_.SecurityDisable(ErasePassword);
            return DiagnosticStatus.ERROR_FAILED;
        }
        OnUpdateProgress(100);
        return DiagnosticStatus.PASSED;
    }
}
