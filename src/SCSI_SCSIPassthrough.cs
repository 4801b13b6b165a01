/*
 * SCSI command set bound to one physical drive number. It has no operations of its own, so each
 * one falls back to CommandSet and returns false.
 */
using System;

public class SCSI_SCSIPassthrough: SCSI
{
    Int32 PhysicalDrive = 0;

    public SCSI_SCSIPassthrough(Int32 PhysicalDrive)
    {
        bool constructed = false;

        try
        {
            this.PhysicalDrive = PhysicalDrive;

            constructed = true;
        }
        finally
        {
            // This is reached only if the body throws before the flag is set; base disposal then
            // runs and the exception propagates.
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
