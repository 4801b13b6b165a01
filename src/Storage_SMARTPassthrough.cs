/*
 * ATA subclass that holds a physical drive number but has no SendOpcode override. Each command
 * ATA.Send builds therefore ends in ATA's SendOpcode and returns false.
 */
using System;

public class Storage_SMARTPassthrough : ATA
{
    Int32 PhysicalDrive = 0;

    public Storage_SMARTPassthrough(Int32 PDrive)
    {
        bool constructed = false;

        try
        {
            PhysicalDrive = PDrive;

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
