/*
 * ATA subclass whose constructor calls ATA's parameterless constructor and keeps nothing of
 * PhysicalDrive. With no SendOpcode override, commands built by ATA.Send return false.
 */
using System;

public class CSMI_ATAviaSCSI : ATA
{
    public CSMI_ATAviaSCSI(Int32 PhysicalDrive)
        : base()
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
