using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Finds the drives of the system and holds them in Drives, in drive-list order.
/// </summary>
public partial class DriveManager
{
    public List<Drive> Drives = new List<Drive>();

    public Drive GetDrive(int index)
    {
        if (index < 0 || index >= Drives.Count)
        {
            return null;
        }
        return Drives[index];
    }

    public string ToString(int index)
    {
        return "";
    }

    public override string ToString()
    {
        return "";
    }

    public void CreateDriveCollection()
    {
        CreateDriveCollection(null, null);
    }

    public void CreateDriveCollection(object sender, DoWorkEventArgs e)
    {
    }

    public bool IsMultiDriveTypeSystem()
    {
        return false;
    }

    public bool IsDIPMSupported()
    {
        return false;
    }

    public bool IsDIPMEnabled()
    {
        return false;
    }

    public bool EnableDIPM()
    {
        return false;
    }

    public bool HasIntelRSTRAIDArray()
    {
        return false;
    }
}
