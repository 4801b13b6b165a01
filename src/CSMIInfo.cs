/*
 * Describes one CSMI controller. The constructor seeds Info with the controller number and IsValid
 * false, then runs RSTFixRegistry, GetDriverInfo and GetPhyInfo in that order, so Info reads as
 * invalid unless those steps set it.
 */
using System;
using System.Management;
using Microsoft.Win32;

public unsafe partial class CSMIInfo : IDisposable
{
    public ControllerDescription Info;
    private Int32 Controller = 0;
    private bool NeedsWorkaround = false;

    public CSMIInfo(Int32 Controller)
    {
        Info = new ControllerDescription();

        Info.ControllerNumber = Controller;
        Info.IsValid = false;

        this.Controller = Controller;

        RSTFixRegistry();

        GetDriverInfo();
        GetPhyInfo();
    }

    private void Cleanup()
    {
    }

    protected virtual void Dispose(bool mgd)
    {
        if (mgd)
        {
            Cleanup();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
