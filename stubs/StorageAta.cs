// Stand-in for the ATA drives themselves: executes ATA commands on each drive's image file and description.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal static unsafe class AtaDevice
{
    /// <summary>
    /// Drives whose last command was SECURITY ERASE PREPARE (ERASE UNIT must follow it directly).
    /// </summary>
    private static readonly List<int> prepared_ = new List<int>();

    /// <summary>
    /// Runs one command given as the pass-through task files; writes status/error back into the current
    /// task file ([0] error, [6] status) and returns false when the drive aborts it.
    /// </summary>
    public static bool Execute(int number, byte* prev, byte* cur, byte* data, uint bytes, int flags)
    {
        bool wasPrepared = prepared_.Remove(number);
        bool ok = Run(number, wasPrepared, prev, cur, data, bytes, flags);
        cur[0] = (byte)(ok ? 0 : 0x04);
        cur[6] = (byte)(ok ? 0x50 : 0x51);
        return ok;
    }

    private static bool Run(int number, bool wasPrepared, byte* prev, byte* cur, byte* data, uint bytes, int flags)
    {
        string file = StorageStack.DiskFile(number);
        Dictionary<string, string> d = Machine.Read(file);
        if (d.Count == 0)
        {
            return false;
        }
        bool ext = (flags & 8) != 0;
        long lba = ext ? cur[2] | cur[3] << 8 | cur[4] << 16 | (long)prev[2] << 24 | (long)prev[3] << 32 | (long)prev[4] << 40
                       : cur[2] | cur[3] << 8 | cur[4] << 16 | (long)(cur[5] & 0xF) << 24;
        int count = ext ? prev[1] << 8 | cur[1] : cur[1];
        count = count != 0 ? count : (ext ? 65536 : 256);
        long sectors = StorageStack.ParseLong(Machine.Get(d, "sectors", "0"));
        bool security = Flag(d, "security"), frozen = Flag(d, "frozen"), locked = Flag(d, "locked");
        string image = Machine.PathOf("disks/" + Machine.Get(d, "image", number + ".img"));
        switch (cur[6])
        {
            case 0xEC: // IDENTIFY DEVICE
                if (bytes < 512)
                {
                    return false;
                }
                Marshal.Copy(Identify(d), 0, (IntPtr)data, 512);
                return true;
            case 0xB0: // SMART
                return Smart(d, cur, data, bytes);
            case 0x25: // READ DMA EXT
            case 0xC8: // READ DMA
                if (locked || lba + count > sectors || bytes < count * 512u)
                {
                    return false;
                }
                foreach (long[] bad in StorageStack.Ranges(Machine.Get(d, "unreadable", "")))
                {
                    if (bad[0] < lba + count && bad[1] >= lba)
                    {
                        return false;
                    }
                }
                Wake(file, d);
                ReadImage(image, lba * 512, data, count * 512);
                return true;
            case 0x35: // WRITE DMA EXT
            case 0xCA: // WRITE DMA
                if (locked || lba + count > sectors || bytes < count * 512u)
                {
                    return false;
                }
                Wake(file, d);
                WriteImage(image, lba * 512, data, count * 512L);
                return true;
            case 0x06: // DATA SET MANAGEMENT (TRIM): count 512-byte blocks of 8-byte range entries
                if (locked || !Flag(d, "trim") || (cur[0] & 1) == 0 || bytes < count * 512u)
                {
                    return false;
                }
                for (int i = 0; i < count * 64; i++)
                {
                    ulong entry = ((ulong*)data)[i];
                    long start = (long)(entry & 0xFFFFFFFFFFFFUL), length = (long)(entry >> 48);
                    if (length != 0 && start + length > sectors)
                    {
                        return false;
                    }
                    long size = File.Exists(image) ? new FileInfo(image).Length : 0;
                    if (length != 0 && start * 512 < size)
                    {
                        WriteImage(image, start * 512, null, Math.Min(length * 512, size - start * 512));
                    }
                }
                return true;
            case 0xE0: // STANDBY IMMEDIATE
                Machine.Set(file, "standby", "1");
                return true;
        }
        // SECURITY SET PASSWORD / UNLOCK / ERASE PREPARE / ERASE UNIT / DISABLE PASSWORD
        if (!security || frozen || cur[6] < 0xF1 || cur[6] > 0xF6)
        {
            return false;
        }
        if (cur[6] == 0xF3)
        {
            prepared_.Add(number);
            return true;
        }
        if (bytes < 512)
        {
            return false;
        }
        string password = Encoding.ASCII.GetString(Bytes(data + 2, 32)).TrimEnd('\0');
        bool match = password == Machine.Get(d, "password", null);
        switch (cur[6])
        {
            case 0xF1:
                if (locked)
                {
                    return false;
                }
                Machine.Set(file, "password", password);
                return true;
            case 0xF2:
                if (match)
                {
                    Machine.Set(file, "locked", null);
                }
                return match;
            case 0xF4:
                if (!wasPrepared || !match || !d.ContainsKey("password"))
                {
                    return false;
                }
                File.Delete(image);
                foreach (string key in new string[] { "password", "locked", "partition", "letter", "fs", "used", "dynamic", "boot" })
                {
                    Machine.Set(file, key, null);
                }
                return true;
            case 0xF6:
                if (locked || !match)
                {
                    return false;
                }
                Machine.Set(file, "password", null);
                return true;
        }
        return false;
    }

    private static bool Flag(Dictionary<string, string> d, string key)
    {
        return Machine.Get(d, key, "0") == "1";
    }

    private static byte[] Bytes(byte* p, int n)
    {
        byte[] b = new byte[n];
        Marshal.Copy((IntPtr)p, b, 0, n);
        return b;
    }

    private static void Wake(string file, Dictionary<string, string> d)
    {
        if (d.ContainsKey("standby"))
        {
            Machine.Set(file, "standby", null);
        }
    }

    /// <summary>
    /// Sectors past the end of the image file read as zeros.
    /// </summary>
    private static void ReadImage(string image, long offset, byte* data, int length)
    {
        byte[] buffer = new byte[length];
        if (File.Exists(image))
        {
            using (FileStream fs = new FileStream(image, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (offset < fs.Length)
                {
                    fs.Position = offset;
                    int done = 0, n;
                    while (done < length && (n = fs.Read(buffer, done, length - done)) > 0)
                    {
                        done += n;
                    }
                }
            }
        }
        Marshal.Copy(buffer, 0, (IntPtr)data, length);
    }

    /// <summary>
    /// Writes data (zeros when null) into the image, which grows sparsely as needed.
    /// </summary>
    private static void WriteImage(string image, long offset, byte* data, long length)
    {
        using (FileStream fs = new FileStream(image, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
        {
            fs.Position = offset;
            byte[] buffer = new byte[Math.Min(length, 1 << 20)];
            for (long done = 0; done < length; done += buffer.Length)
            {
                int n = (int)Math.Min(buffer.Length, length - done);
                if (data != null)
                {
                    Marshal.Copy((IntPtr)(data + done), buffer, 0, n);
                }
                fs.Write(buffer, 0, n);
            }
        }
    }

    /// <summary>
    /// ATA string: two characters a word, the first in the high byte, padded with spaces.
    /// </summary>
    private static void PutString(ushort[] w, int word, int length, string text)
    {
        text = text.PadRight(length).Substring(0, length);
        for (int i = 0; i < length; i += 2)
        {
            w[word + i / 2] = (ushort)(text[i] << 8 | text[i + 1]);
        }
    }

    private static byte[] Identify(Dictionary<string, string> d)
    {
        ushort[] w = new ushort[256];
        long sectors = StorageStack.ParseLong(Machine.Get(d, "sectors", "0"));
        bool smart = Flag(d, "smart"), security = Flag(d, "security"), trim = Flag(d, "trim");
        PutString(w, 10, 20, Machine.Get(d, "serial", ""));
        PutString(w, 23, 8, Machine.Get(d, "firmware", ""));
        PutString(w, 27, 40, Machine.Get(d, "model", ""));
        w[60] = (ushort)Math.Min(sectors, 0x0FFFFFFF);
        w[61] = (ushort)(Math.Min(sectors, 0x0FFFFFFF) >> 16);
        w[82] = (ushort)((smart ? 1 : 0) | (security ? 2 : 0));
        w[83] = 0x4400;
        w[85] = (ushort)((smart ? 1 : 0) | (d.ContainsKey("password") ? 2 : 0));
        w[89] = (ushort)(security ? 1 : 0);
        for (int i = 0; i < 4; i++)
        {
            w[100 + i] = (ushort)(sectors >> (16 * i));
        }
        w[105] = (ushort)(trim ? 8 : 0);
        w[128] = (ushort)(security ? 1 | (d.ContainsKey("password") ? 2 : 0) | (Flag(d, "locked") ? 4 : 0) | (Flag(d, "frozen") ? 8 : 0) : 0);
        w[169] = (ushort)(trim ? 1 : 0);
        w[217] = (ushort)(Flag(d, "ssd") ? 1 : int.Parse(Machine.Get(d, "rpm", "7200")));
        byte[] b = new byte[512];
        Buffer.BlockCopy(w, 0, b, 0, 512);
        b[510] = 0xA5;
        Checksum(b);
        return b;
    }

    private static void Checksum(byte[] b)
    {
        int sum = 0;
        for (int i = 0; i < 511; i++)
        {
            sum += b[i];
        }
        b[511] = (byte)(256 - sum % 256);
    }

    /// <summary>
    /// SMART (B0h, LBA mid/high 4Fh/C2h): D0 READ DATA, D1 READ THRESHOLDS, D8 ENABLE, DA RETURN STATUS.
    /// attr= lines: id(hex) flags(hex) value worst threshold raw.
    /// </summary>
    private static bool Smart(Dictionary<string, string> d, byte* cur, byte* data, uint bytes)
    {
        if (!Flag(d, "smart") || cur[3] != 0x4F || cur[4] != 0xC2)
        {
            return false;
        }
        byte[] table = new byte[512];
        bool exceeded = false;
        string[] attrs = Machine.Get(d, "attr", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < attrs.Length && i < 30; i++)
        {
            string[] f = attrs[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int at = 2 + i * 12;
            ushort attrFlags = Convert.ToUInt16(f[1], 16);
            byte value = byte.Parse(f[2]), threshold = byte.Parse(f[4]);
            long raw = StorageStack.ParseLong(f[5]);
            exceeded |= threshold != 0 && value <= threshold;
            table[at] = Convert.ToByte(f[0], 16);
            if (cur[0] == 0xD1)
            {
                table[at + 1] = threshold;
                continue;
            }
            table[at + 1] = (byte)attrFlags;
            table[at + 2] = (byte)(attrFlags >> 8);
            table[at + 3] = value;
            table[at + 4] = byte.Parse(f[3]);
            for (int k = 0; k < 6; k++)
            {
                table[at + 5 + k] = (byte)(raw >> (8 * k));
            }
        }
        switch (cur[0])
        {
            case 0xD0:
            case 0xD1:
                if (bytes < 512)
                {
                    return false;
                }
                Checksum(table);
                Marshal.Copy(table, 0, (IntPtr)data, 512);
                return true;
            case 0xD8:
                return true;
            case 0xDA:
                cur[3] = (byte)(exceeded ? 0xF4 : 0x4F);
                cur[4] = (byte)(exceeded ? 0x2C : 0xC2);
                return true;
        }
        return false;
    }
}
