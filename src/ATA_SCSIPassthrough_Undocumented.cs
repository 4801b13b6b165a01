/*
 * ATA subclass that keeps a physical drive number but does not override SendOpcode. Each command
 * that ATA.Send builds therefore reaches ATA's SendOpcode and returns false. Its constructor guard
 * and its Dispose chain follow the same pattern as the other pass-through classes.
 */
using System;
using System.Management;
using Microsoft.Win32;

public class ATA_SCSIPassthrough_Undocumented : ATA
{
    Int32 PhysicalDrive = 0;

    public ATA_SCSIPassthrough_Undocumented(Int32 PhysicalDrive)
    {
        bool constructed = false;

        try
        {
            this.PhysicalDrive = PhysicalDrive;

            constructed = true;
        }
        finally
        {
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

    /// <summary>
    /// Returns false for any input.
    /// </summary>
    private unsafe bool SendOpcode48(void* DriveHandle, Byte *TF, Byte *Data, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        return false;
    }
}
