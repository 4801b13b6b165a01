/*
 * One SMART attribute: name, status, value, worst, threshold and raw value.
 */
using System;

public class SmartAttribute
{
    public string Name;

    public UInt16 Status;

    public byte Value;

    public byte Threshold;

    public byte Worst;

    public UInt64 Raw;
}
