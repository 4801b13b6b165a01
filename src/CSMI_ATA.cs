/*
 * ATA command set sent through StorageStack.CsmiAtaPassThrough, addressed by a controller number
 * and a SAS address rather than a physical drive number. ATA.Send fills the 16-byte task file, and
 * SendOpcode passes its two 8-byte halves, the buffer, byte count and flags.
 */
using System;

public class CSMI_ATA : ATA
{
    Int32 Controller = 0;
    Int64 SASAddress = 0;

    public override unsafe bool SendOpcode(byte *Data, byte *TaskFile, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        return StorageStack.CsmiAtaPassThrough(Controller, SASAddress, TaskFile, TaskFile + 8, Data, (uint)Bytes, Flags);
    }

    public CSMI_ATA(Int32 Controller, Int64 SASAddress)
    {
        bool constructed = false;

        try
        {
            this.Controller = Controller;
            this.SASAddress = SASAddress;

            constructed = true;
        }
        finally
        {
            // This is reached only when an assignment above throws; base disposal then runs before
            // the exception propagates.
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
