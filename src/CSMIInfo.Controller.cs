using System;
using System.Collections.Generic;
using Microsoft.Win32;

public unsafe partial class CSMIInfo
{
    /// <summary>
    /// An RST driver answers CSMI requests only when its Parameters key allows them; the value is
    /// set when missing, and NeedsWorkaround records that it had to be.
    /// </summary>
    private void RSTFixRegistry()
    {
        string driver = StorageStack.CsmiDriverName(Controller);
        string key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\" + driver + @"\Parameters";

        if (driver != null && driver.StartsWith("iaStor", StringComparison.OrdinalIgnoreCase) && Registry.GetValue(key, "CSMI", null) == null)
        {
            Registry.SetValue(key, "CSMI", 3);
            NeedsWorkaround = true;
        }
    }

    private void GetDriverInfo()
    {
        Info.Name = StorageStack.CsmiDriverName(Controller);
        Info.IsValid = Info.Name != null;
    }

    private void GetPhyInfo()
    {
        Info.SASAddresses = StorageStack.CsmiPhyInfo(Controller);
    }
}
