/*
 * Holds one timestamp as six separate integer fields.
 */
using System;
using System.Management;
using Microsoft.Win32;

public class LastRun
{
    public Int32 Month;
    public Int32 Day;
    public Int32 Year;
    public Int32 Minute;
    public Int32 Hour;
    public Int32 Second;
}
