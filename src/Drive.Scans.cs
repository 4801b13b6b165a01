using System;
using System.IO;
using System.Linq;

public unsafe partial class Drive
{
    /// <summary>
    /// Reads the drive with READ DMA: all of it (full) or a sample of 100 reads spread over it.
    /// A sector that fails to read fails the scan; Stop ends it with STOPPED.
    /// </summary>
    public DiagnosticStatus ReadScan(bool full)
    {
        const ushort chunk = 2048;
        ulong total = Info.MaxLBA;
        ulong step = chunk;
        ushort sectors;
        byte[] buffer = new byte[chunk * 512];

        stop_ = false;
        if (!full)
        {
            step = Math.Max(chunk, total / 100);
        }
        fixed (byte* data = buffer)
        {
            for (ulong lba = 0; lba < total; lba += step)
            {
                if (stop_)
                {
                    return DiagnosticStatus.STOPPED;
                }
                sectors = (ushort)Math.Min(chunk, total - lba);
                if (!commandSet_.RDMA(lba, sectors, data))
                {
                    return DiagnosticStatus.ERROR_FAILED;
                }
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
        ulong totalBytes;
        ulong freeBytes;
        long blocks;
        string path;
        byte[] pattern = new byte[block];
        byte[] readBack = new byte[block];

        stop_ = false;
        if (!StorageStack.GetDiskFreeSpace(Info.Letter, out totalBytes, out freeBytes) || freeBytes < block)
        {
            return DiagnosticStatus.ERROR_NO_FREE_SPACE;
        }
        if (full)
        {
            blocks = (long)(freeBytes / 10 * 9) / block;
        }
        else
        {
            blocks = (long)Math.Min(freeBytes / 2, 8UL << 20) / block;
        }
        path = Path.Combine(StorageStack.VolumeRoot(Info.Letter), "DataIntegrityScan.tmp");
        try
        {
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None, block, FileOptions.WriteThrough))
            {
                // Pass 0 writes the blocks, pass 1 reads them back and compares.
                for (int pass = 0; pass < 2; pass++)
                {
                    file.Position = 0;
                    for (long i = 0; i < blocks; i++)
                    {
                        if (stop_)
                        {
                            return DiagnosticStatus.STOPPED;
                        }
                        for (int j = 0; j < block; j++)
                        {
                            pattern[j] = (byte)(j ^ (i * 37));
                        }
                        if (pass == 0)
                        {
                            file.Write(pattern, 0, block);
                        }
                        else if (file.Read(readBack, 0, block) != block || !pattern.SequenceEqual(readBack))
                        {
                            return DiagnosticStatus.ERROR_FAILED;
                        }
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
}
