/*
 * Plain data classes that describe drives, RAID volumes, controllers and the operations a drive
 * supports. They carry no behavior, and every field keeps its type's default until a producer
 * fills it in, so strings and lists start as null.
 */
using System;
using System.Collections.Generic;

public class Extent
{
    public Int32 DiskNumber;
    public Int64 Offset;
}

public class RAIDDrive
{
    public Int64 SASAddress;
    public Int64 SASLun;
    public string SerialNumber;
    public Int32 PortNumber;
}

public class RAIDDescription
{
    public string RAIDName;
    public Int32 RAIDIndex;

    public UInt32 Capacity;
    public Int32 StripSize;
    public Int32 Type;
    public Int32 DriveCount;
}

public class FunctionsSupported
{
    public bool ID;
    public bool Smart;
    public bool Trim;
    public bool ReadScan;
    public bool FitnessTest;
    public bool SecureErase;
}

public class DriveDescription
{
    /// <summary>
    /// ToolboxFunctions compares a drive's Letter with a single space to mean that the drive has no
    /// letter, before both trim and secure erase.
    /// </summary>
    public string Letter;
    public Int32 Number;

    public Int64 SASAddress;

    public Int32 ControllerNumber;

    public Int32 PortNumber;

    public string ModelNumber;

    public string SerialNumber;

    public string Firmware;

    public string Bus;

    public bool IsIntel;

    public bool IsOS;

    public bool IsConnectable;

    public bool IsTrimmable;

    public bool HasPartition;

    public bool DiskCacheEnabled;

    public Double Capacity;

    public bool IsNTFS;

    public bool IsUpdateable;

    public string EligibleFirmware;

    public string Generation;

    public UInt32 QueueDepth;

    public Int64 StartingOffset;

    public UInt64 MaxLBA;

    /// <summary>
    /// Matches the UInt16 TrimSize that ATA.Trim takes; there each entry is 8 bytes, and 64 entries
    /// fill one 512-byte block.
    /// </summary>
    public UInt16 TrimSize;

    public bool IsDynamic;

    public Boolean IsSecurityFrozen;

    public Boolean IsCSMI;

    public Boolean IsRAIDVolume;

    public Boolean IsRST;

    public Boolean IsMSAHCI;

    public Boolean IsHDD;

    public Int64 SectorSize;

    public string PassThroughMethod;

    public string CommandSet;

    /// <summary>
    /// Starts null and must be assigned before items are added.
    /// </summary>
    public List<object> MyArray;

    public RAIDDescription MyRAIDDescription;

    public RAIDDrive MyRAIDPath;
}

public class ControllerDescription
{
    public bool IsValid;

    public string Name;

    public Int32 ControllerNumber;

    /// <summary>
    /// Starts null, so a list must be assigned before any address is added.
    /// </summary>
    public List<long> SASAddresses;
}
