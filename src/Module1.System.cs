using System;
using System.Management;

public static partial class Module1
{
    /// <summary>
    /// Names the Windows release from WMI's Win32_OperatingSystem Version and ProductType
    /// (1 workstation, 2 domain controller, 3 server).
    /// </summary>
    public static string getOS()
    {
        string version = "";
        UInt32 productType = 1;

        foreach (ManagementObject os in new ManagementClass("Win32_OperatingSystem").GetInstances())
        {
            version = (string)os.GetPropertyValue("Version");
            productType = (UInt32)os.GetPropertyValue("ProductType");
        }

        if (version.StartsWith("5.1."))
        {
            return "XP";
        }
        if (version.StartsWith("5.2."))
        {
            return (productType == 1) ? "XPx64" : "SERVER2003";
        }
        if (version.StartsWith("6.0."))
        {
            return (productType == 1) ? "VISTA" : "SERVER2008";
        }
        if (version.StartsWith("6.1."))
        {
            return (productType == 1) ? "WIN7" : "SERVER2008";
        }
        return "";
    }

    /// <summary>
    /// A portable system is one with a battery (any Win32_Battery instance).
    /// </summary>
    public static bool IsPortable()
    {
        return new ManagementClass("Win32_Battery").GetInstances().Count > 0;
    }
}
