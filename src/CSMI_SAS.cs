/*
 * SCSI subclass with an empty constructor. Its operations fall back to CommandSet's versions,
 * which return false, and Dispose runs Cleanup before SCSI's disposal.
 */
using System;

public class CSMI_SAS : SCSI
{
    public CSMI_SAS(Int32 PhysicalDrive)
    {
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
