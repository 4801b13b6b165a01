using System;
using System.Collections.Generic;

public unsafe partial class CSMIInfo
{
    private void RSTFixRegistry()
    {
    }

    private void GetDriverInfo()
    {
    }

    private void GetPhyInfo()
    {
        Info.SASAddresses = new List<long>();
    }
}
