/*
 * ATA command set for one physical drive number that sends commands through
 * StorageStack.ScsiAtaPassThrough. ATA.Send fills the 16-byte task file, and SendOpcode passes its
 * previous registers at TaskFile and its current registers at TaskFile + 8, with the buffer, byte
 * count and flags.
 */
using System;

public class ATA_SCSIPassthrough: ATA
{
    Int32 PhysicalDrive = 0;

    public override unsafe bool SendOpcode(byte *Data, byte *TaskFile, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        return StorageStack.ScsiAtaPassThrough(PhysicalDrive, TaskFile, TaskFile + 8, Data, (uint)Bytes, Flags);
    }

    public ATA_SCSIPassthrough(Int32 PhysicalDrive)
    {
        bool constructed = false;

        try
        {
            this.PhysicalDrive = PhysicalDrive;

            constructed = true;
        }
        finally
        {
            // If the body throws before the flag is set, base disposal runs and the exception
            // propagates.
            if (constructed == false)
            {
                base.Dispose(true);
            }
        }
    }

    private void Cleanup()
    {
    }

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
