using System;
using System.Runtime.InteropServices;

/// <summary>
/// One DATA SET MANAGEMENT range entry: a 48-bit starting LBA and a 16-bit sector count, packed
/// into 8 bytes as the drive reads them.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct _TRIM_PAIR
{
    public UInt64 Entry;

    public _TRIM_PAIR(UInt64 LBA, UInt16 Sectors)
    {
        Entry = (LBA & 0xFFFFFFFFFFFFUL) | ((UInt64)Sectors << 48);
    }
}
