using System;

/// <summary>
/// One row of the SMART attributes grid.
/// </summary>
public class SmartAttributeWrapper
{
    public SmartAttributeWrapper(string name, string description, UInt16 status, string value, string threshold, string worst, string raw, bool isIntel)
    {
    }
}
