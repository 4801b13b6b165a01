using System;
using Microsoft.Win32;

public partial class DriveManager
{
    /// <summary>
    /// Registry key of the RST (iaStor) or AHCI (msahci) port a drive is on; its DIPM value is the
    /// port's device-initiated link power management setting.
    /// </summary>
    private static string DIPMKey(DriveDescription info)
    {
        return @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\" + (info.IsRST ? "iaStor" : "msahci") + @"\Parameters\Port" + info.PortNumber;
    }

    public bool IsDIPMSupported()
    {
        foreach (Drive drive in Drives)
        {
            if (drive.Info.IsRST || drive.Info.IsMSAHCI)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when every RST or AHCI port with a drive has DIPM set.
    /// </summary>
    public bool IsDIPMEnabled()
    {
        foreach (Drive drive in Drives)
        {
            // A missing value reads as 0
            if ((drive.Info.IsRST || drive.Info.IsMSAHCI) && Convert.ToInt32(Registry.GetValue(DIPMKey(drive.Info), "DIPM", 0)) == 0)
            {
                return false;
            }
        }
        return IsDIPMSupported();
    }

    public bool EnableDIPM()
    {
        foreach (Drive drive in Drives)
        {
            if (drive.Info.IsRST || drive.Info.IsMSAHCI)
            {
                Registry.SetValue(DIPMKey(drive.Info), "DIPM", 1);
            }
        }
        return IsDIPMEnabled();
    }

    public bool HasIntelRSTRAIDArray()
    {
        foreach (Drive drive in Drives)
        {
            if (drive.Info.IsRST && drive.Info.IsRAIDVolume)
            {
                return true;
            }
        }
        return false;
    }
}
