using System;
using System.IO;

public unsafe partial class Drive
{
    /// <summary>
    /// Reads the drive with READ DMA: all of it (full) or a sample of 100 reads spread over it.
    /// A sector that fails to read fails the scan; Stop ends it with STOPPED.
    /// </summary>
    public DiagnosticStatus ReadScan(bool full)
    {
        const ushort chunk = 2048;
        stop_ = false;
        ulong total = Info.MaxLBA;
        ulong step = full ? chunk : Math.Max(chunk, total / 100);
        byte[] buffer = new byte[chunk * 512];
        fixed (byte* data = buffer)
        {
            for (ulong lba = 0; lba < total; lba += step)
            {
                if (stop_)
                    return DiagnosticStatus.STOPPED;
                ushort sectors = (ushort)Math.Min(chunk, total - lba);
                if (!commandSet_.RDMA(lba, sectors, data))
                    return DiagnosticStatus.ERROR_FAILED;
                OnUpdateProgress((int)((lba + sectors) * 100 / total));
            }
        }
        return DiagnosticStatus.PASSED;
    }

    /// <summary>
    /// Writes a patterned test file on the drive's volume (full: 90% of the free space, else at
    /// most 8 MB), reads it back and compares, and removes it. Progress: writing 0-50, reading 50-100.
    /// </summary>
    public DiagnosticStatus DataIntegrityScan(bool full)
    {
        const int block = 64 * 1024;
        ulong totalBytes, freeBytes;
        stop_ = false;
        if (!StorageStack.GetDiskFreeSpace(Info.Letter, out totalBytes, out freeBytes) || freeBytes < block)
            return DiagnosticStatus.ERROR_NO_FREE_SPACE;
        long blocks = (long)(full ? freeBytes / 10 * 9 : Math.Min(freeBytes / 2, 8UL << 20)) / block;
        string path = Path.Combine(StorageStack.VolumeRoot(Info.Letter), "DataIntegrityScan.tmp");
        byte[] pattern = new byte[block], readBack = new byte[block];
        try
        {
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None, block, FileOptions.WriteThrough))
            {
                for (int pass = 0; pass < 2; pass++)
                {
                    file.Position = 0;
                    for (long i = 0; i < blocks; i++)
                    {
                        if (stop_)
                            return DiagnosticStatus.STOPPED;
                        for (int j = 0; j < block; j++)
                            pattern[j] = (byte)(j ^ (i * 37));
                        if (pass == 0)
                            file.Write(pattern, 0, block);
                        else if (file.Read(readBack, 0, block) != block || !Same(pattern, readBack))
                            return DiagnosticStatus.ERROR_FAILED;
                        OnUpdateProgress((int)(pass * 50 + (i + 1) * 50 / blocks));
                    }
                    file.Flush(true);
                }
            }
        }
        catch (IOException)
        {
            return DiagnosticStatus.ERROR_FAILED;
        }
        finally
        {
            File.Delete(path);
        }
        return DiagnosticStatus.PASSED;
    }

    private static bool Same(byte[] a, byte[] b)
    {
        for (int i = 0; i < a.Length; i++)
            if (a[i] != b[i])
                return false;
        return true;
    }
}
