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
    /// Runs one command given as the pass-through task files; false when the drive aborts it. LBA and
    /// count are those of 48-bit commands: the previous task file holds their high bytes.
    /// </summary>
    public static bool Execute(int number, byte* prev, byte* cur, byte* data, uint bytes)
    {
        string file = StorageStack.DiskFile(number);
        Dictionary<string, string> d = Machine.Read(file);
        string image = Machine.PathOf("disks/" + number + ".img");
        bool wasPrepared = prepared_.Remove(number);
        long lba;
        int count;
        long sectors;
        ulong entry;
        long start;
        long length;
        long size;

        if (d.Count == 0)
        {
            return false;
        }
        lba = (long)cur[2] | (long)cur[3] << 8 | (long)cur[4] << 16 | (long)prev[2] << 24 | (long)prev[3] << 32 | (long)prev[4] << 40;
        count = prev[1] << 8 | cur[1];
        sectors = StorageStack.ParseLong(Machine.Get(d, "sectors", "0"));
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
                if (lba + count > sectors || bytes < count * 512u)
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
                // A read wakes the drive from standby
                if (d.ContainsKey("standby"))
                {
                    Machine.Set(file, "standby", null);
                }
                ReadImage(image, lba * 512, data, count * 512);
                return true;
            case 0x06: // DATA SET MANAGEMENT (TRIM): count 512-byte blocks of 8-byte range entries
                if (!Flag(d, "trim") || (cur[0] & 1) == 0 || bytes < count * 512u)
                {
                    return false;
                }
                for (int i = 0; i < count * 64; i++)
                {
                    // An entry: 48-bit starting LBA, 16-bit sector count (0 for an unused entry)
                    entry = ((ulong*)data)[i];
                    start = (long)(entry & 0xFFFFFFFFFFFFUL);
                    length = (long)(entry >> 48);
                    if (length != 0 && start + length > sectors)
                    {
                        return false;
                    }
                    // Sectors past the end of the image read as zeros already
                    size = File.Exists(image) ? new FileInfo(image).Length : 0;
                    if (length != 0 && start * 512 < size)
                    {
                        ZeroImage(image, start * 512, Math.Min(length * 512, size - start * 512));
                    }
                }
                return true;
            case 0xE0: // STANDBY IMMEDIATE
                Machine.Set(file, "standby", "1");
                return true;
            case 0xF1: // SECURITY SET PASSWORD
            case 0xF3: // SECURITY ERASE PREPARE
            case 0xF4: // SECURITY ERASE UNIT
            case 0xF6: // SECURITY DISABLE PASSWORD
                return Security(number, wasPrepared, file, d, cur[6], data, bytes, image);
        }
        return false;
    }

    /// <summary>
    /// The security commands, refused while frozen. All but ERASE PREPARE carry the user password at word 1.
    /// </summary>
    private static bool Security(int number, bool wasPrepared, string file, Dictionary<string, string> d, byte command, byte* data, uint bytes, string image)
    {
        string password;
        bool match;

        if (!Flag(d, "security") || Flag(d, "frozen"))
        {
            return false;
        }
        if (command == 0xF3)
        {
            prepared_.Add(number);
            return true;
        }
        if (bytes < 512)
        {
            return false;
        }
        password = new String((sbyte*)data, 2, 32, Encoding.ASCII).TrimEnd('\0');
        match = password == Machine.Get(d, "password", null);
        if (command == 0xF1)
        {
            Machine.Set(file, "password", password);
            return true;
        }
        if (!match)
        {
            return false;
        }
        if (command == 0xF4)
        {
            if (!wasPrepared)
            {
                return false;
            }
            File.Delete(image);
            foreach (string key in new string[] { "password", "partition", "letter", "fs", "used", "dynamic", "boot" })
            {
                Machine.Set(file, key, null);
            }
            return true;
        }
        // DISABLE PASSWORD
        Machine.Set(file, "password", null);
        return true;
    }

    private static bool Flag(Dictionary<string, string> d, string key)
    {
        return Machine.Get(d, key, "0") == "1";
    }

    /// <summary>
    /// Sectors past the end of the image file read as zeros.
    /// </summary>
    private static void ReadImage(string image, long offset, byte* data, int length)
    {
        byte[] buffer = new byte[length];
        int done = 0;
        int n;

        if (File.Exists(image))
        {
            using (FileStream fs = new FileStream(image, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Position = offset;
                do
                {
                    n = fs.Read(buffer, done, length - done);
                    done += n;
                }
                while (n > 0 && done < length);
            }
        }
        Marshal.Copy(buffer, 0, (IntPtr)data, length);
    }

    /// <summary>
    /// Writes zeros into the image, in pieces of at most 1 MiB.
    /// </summary>
    private static void ZeroImage(string image, long offset, long length)
    {
        byte[] zeros = new byte[Math.Min(length, 1 << 20)];
        long done = 0;
        int n;

        using (FileStream fs = new FileStream(image, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
        {
            fs.Position = offset;
            while (done < length)
            {
                n = (int)Math.Min(zeros.Length, length - done);
                fs.Write(zeros, 0, n);
                done += n;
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

    /// <summary>
    /// IDENTIFY DEVICE data from the description, with its signature and checksum in word 255.
    /// </summary>
    private static byte[] Identify(Dictionary<string, string> d)
    {
        ushort[] w = new ushort[256];
        long sectors = StorageStack.ParseLong(Machine.Get(d, "sectors", "0"));
        byte[] b = new byte[512];

        PutString(w, 10, 20, Machine.Get(d, "serial", ""));
        PutString(w, 23, 8, Machine.Get(d, "firmware", ""));
        PutString(w, 27, 40, Machine.Get(d, "model", ""));
        w[60] = (ushort)Math.Min(sectors, 0x0FFFFFFF);
        w[61] = (ushort)(Math.Min(sectors, 0x0FFFFFFF) >> 16);
        w[83] = 0x4400;
        for (int i = 0; i < 4; i++)
        {
            w[100 + i] = (ushort)(sectors >> (16 * i));
        }
        // SMART supported and enabled
        if (Flag(d, "smart"))
        {
            w[82] |= 1;
            w[85] |= 1;
        }
        // Security enabled: a user password is set
        if (d.ContainsKey("password"))
        {
            w[85] |= 2;
        }
        // Security supported, its erase time, and its state: supported, enabled (as in word 85), frozen
        if (Flag(d, "security"))
        {
            w[82] |= 2;
            w[89] = 1;
            w[128] = (ushort)(1 | (w[85] & 2));
            if (Flag(d, "frozen"))
            {
                w[128] |= 8;
            }
        }
        // TRIM supported, up to 8 blocks a DATA SET MANAGEMENT command
        if (Flag(d, "trim"))
        {
            w[105] = 8;
            w[169] = 1;
        }
        w[217] = (ushort)(Flag(d, "ssd") ? 1 : int.Parse(Machine.Get(d, "rpm", "7200")));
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
    /// SMART (B0h, LBA mid/high 4Fh/C2h): D0 READ DATA, D1 READ THRESHOLDS.
    /// attr= lines: id(hex) flags(hex) value worst threshold raw.
    /// </summary>
    private static bool Smart(Dictionary<string, string> d, byte* cur, byte* data, uint bytes)
    {
        byte[] table = new byte[512];
        string[] attrs;
        string[] f;
        int at;
        ushort attrFlags;
        long raw;

        if (!Flag(d, "smart") || cur[3] != 0x4F || cur[4] != 0xC2 || (cur[0] != 0xD0 && cur[0] != 0xD1) || bytes < 512)
        {
            return false;
        }
        attrs = Machine.Get(d, "attr", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < attrs.Length && i < 30; i++)
        {
            f = attrs[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            at = 2 + i * 12;
            table[at] = Convert.ToByte(f[0], 16);
            // A thresholds entry holds the id and the threshold only
            if (cur[0] == 0xD1)
            {
                table[at + 1] = byte.Parse(f[4]);
                continue;
            }
            attrFlags = Convert.ToUInt16(f[1], 16);
            raw = StorageStack.ParseLong(f[5]);
            table[at + 1] = (byte)attrFlags;
            table[at + 2] = (byte)(attrFlags >> 8);
            table[at + 3] = byte.Parse(f[2]);
            table[at + 4] = byte.Parse(f[3]);
            for (int k = 0; k < 6; k++)
            {
                table[at + 5 + k] = (byte)(raw >> (8 * k));
            }
        }
        Checksum(table);
        Marshal.Copy(table, 0, (IntPtr)data, 512);
        return true;
    }
}
