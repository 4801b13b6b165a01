/*
 * ATA command set for one physical drive number that sends commands through
 * StorageStack.AtaPassThrough. ATA.Send builds the 16-byte task file and calls SendOpcode.
 * SendOpcode passes the previous half at TaskFile and the current half at TaskFile + 8, along with
 * the data buffer, byte count and flags.
 */
using System;

public class ATA_ATAPassthrough : ATA
{
    Int32 PhysicalDrive = 0;

    public override unsafe bool SendOpcode(byte *Data, byte *TaskFile, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        return StorageStack.AtaPassThrough(PhysicalDrive, TaskFile, TaskFile + 8, Data, (uint)Bytes, Flags);
    }

    public ATA_ATAPassthrough(Int32 PhysicalDrive)
    {
        bool constructed = false;

        try
        {
            this.PhysicalDrive = PhysicalDrive;

            constructed = true;
        }
        finally
        {
            // This runs only if the body throws before constructed is set; base disposal then runs
            // and the exception still propagates.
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
