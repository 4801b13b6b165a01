/*
 * Base of the SCSI command sets. SendOpcode returns false, and Dispose(true) runs Cleanup and then
 * CommandSet's disposal in a finally block, so the base disposal still runs if Cleanup throws.
 */
using System;

public class SCSI : CommandSet
{
    private void Cleanup()
    {
    }

    public virtual unsafe bool SendOpcode(byte *Data, byte *TaskFile, int Flags, UInt64 Bytes, Int32 Timeout)
    {
        return false;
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
