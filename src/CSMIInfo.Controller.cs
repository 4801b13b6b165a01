using System;
using System.Collections.Generic;

public unsafe partial class CSMIInfo
{
    private void RSTFixRegistry()
    {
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
