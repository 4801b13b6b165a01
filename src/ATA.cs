using System;

/// <summary>
/// ATA command path. SendOpcode returns false unless a subclass overrides it.
/// </summary>
public class ATA : CommandSet
{
    private void Cleanup()
    {
    }

    public virtual unsafe bool SendOpcode(byte *Data, byte *TaskFile, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        return false;
    }

    // Task-file flags of ATA pass-through (TaskFile is 16 bytes: previous registers, then current:
    // Features, SectorCount, LBALow, LBAMid, LBAHigh, Device, Command, Reserved).
    public const Int32 DRDY_REQUIRED = 1, DATA_IN = 2, DATA_OUT = 4, COMMAND_48BIT = 8, USE_DMA = 0x10;

    /// <summary>
    /// Builds the task file of one command (48-bit when Flags say so) and sends it.
    /// </summary>
    protected unsafe bool Send(byte Command, byte Features, UInt64 LBA, UInt32 Count, byte *Data, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        byte *taskFile = stackalloc byte[16];
        taskFile[1] = (byte)(Count >> 8);
        taskFile[2] = (byte)(LBA >> 24);
        taskFile[3] = (byte)(LBA >> 32);
        taskFile[4] = (byte)(LBA >> 40);
        taskFile[8] = Features;
        taskFile[9] = (byte)Count;
        taskFile[10] = (byte)LBA;
        taskFile[11] = (byte)(LBA >> 8);
        taskFile[12] = (byte)(LBA >> 16);
        taskFile[13] = (byte)((Flags & COMMAND_48BIT) != 0 ? 0x40 : 0x40 | ((LBA >> 24) & 0xF));
        taskFile[14] = Command;
        return SendOpcode(Data, taskFile, Flags | DRDY_REQUIRED, Bytes, Timeout);
    }

    /// <summary>
    /// Security commands carry a 512-byte block: word 0 control (0 = user password), words 1-16 the password.
    /// </summary>
    private unsafe bool SendPassword(byte Command, String Password, Int32 Timeout)
    {
        // stackalloc memory starts zeroed, as Send's task file does
        byte *block = stackalloc byte[512];

        for (int i = 0; i < Password.Length && i < 32; i++)
        {
            block[2 + i] = (byte)Password[i];
        }
        return Send(Command, 0, 0, 1, block, DATA_OUT, 512, Timeout);
    }

    public override unsafe bool IdentifyDevice(byte *Data)
    {
        return Send(0xEC, 0, 0, 1, Data, DATA_IN, 512, 10);
    }

    public override unsafe bool RDMA(UInt64 LBA, UInt16 Sectors, byte *Data)
    {
        return Send(0x25, 0, LBA, Sectors, Data, DATA_IN | COMMAND_48BIT | USE_DMA, Sectors * 512UL, 30);
    }

    public override unsafe bool SMART(Byte Code, UInt16 Sectors, Byte *Data)
    {
        return Send(0xB0, Code, 0xC24F00, Sectors, Data, Sectors > 0 ? DATA_IN : 0, Sectors * 512UL, 10);
    }

    public override bool SecurityEnable(String Password)
    {
        return SendPassword(0xF1, Password, 10);
    }

    public override unsafe bool ErasePrepare()
    {
        return Send(0xF3, 0, 0, 0, null, 0, 0, 10);
    }

    public override bool EraseUnit(String Password)
    {
        return SendPassword(0xF4, Password, 7200);
    }

    public override bool SecurityDisable(String Password)
    {
        return SendPassword(0xF6, Password, 10);
    }

    /// <summary>
    /// DATA SET MANAGEMENT (TRIM) of TrimSize entries, sent as whole 512-byte blocks (unused entries zero).
    /// </summary>
    public override unsafe bool Trim(_TRIM_PAIR *trimPair, UInt16 TrimSize, UInt32 BytesPerSector, UInt64 MaxLBA)
    {
        UInt32 blocks = ((UInt32)TrimSize + 63) / 64;
        byte[] data = new byte[blocks * 512];
        System.Runtime.InteropServices.Marshal.Copy((IntPtr)trimPair, data, 0, TrimSize * 8);
        fixed (byte *block = data)
        {
            return Send(0x06, 1, 0, blocks, block, DATA_OUT | COMMAND_48BIT | USE_DMA, blocks * 512UL, 30);
        }
    }

    public override unsafe bool StandbyImmediate()
    {
        return Send(0xE0, 0, 0, 0, null, 0, 0, 10);
    }

    /// <summary>
    /// The finally block makes the base Dispose run even if Cleanup throws.
    /// </summary>
    protected override void Dispose(bool mgd)
    {
        if (mgd)
        {
            try
            {
                Cleanup();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
