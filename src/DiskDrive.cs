/*
 * Plain data about one disk: numbers, controller, registry path, driver flags and port.
 */
using System;

public class DiskDrive
{
    public Int32 DriveNumber;
    public Int32 ControllerNumber;

    public string ControllerName;

    public string RegistryPath;
    public bool IsRST;
    public bool IsMSAHCI;

    public Int32 PortNumber;
}
