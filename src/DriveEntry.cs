/*
 * Holds one drive's identity and status as plain settable values and turns them into a single
 * display line. The constructor copies each argument into its field without checks, and the
 * properties read and replace those fields directly, so an instance can change after creation.
 * ToString chooses the text from the description: a few fixed values are shown alone or blanked,
 * and anything else is treated as a model name and prefixed with the drive letter or with a
 * no-partition label.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// This is an internal helper class for the Intel SSD Storage Toolbox
/// that represents each drive that is connected to the PC.
/// </summary>
public class DriveEntry
{
    /// <summary>
    /// A space in this field marks a drive with no lettered volume; ToString relies on that to
    /// choose the No Partition label instead of a letter prefix.
    /// </summary>
    private char driveLetter_;
    private int driveNumber_;
    private string driveSerial_;
    private string driveFirmware_;
    private string driveDescription_;
    private string driveBus_;
    private bool isIntel_;
    private bool isOS_;
    private bool isConnectable_;
    private bool isTrimmable_;
    private int capacity_;

    public char DriveLetter
    {
        get { return driveLetter_; }
        set { driveLetter_ = value; }
    }

    public int DriveNumber
    {
        get { return driveNumber_; }
        set { driveNumber_ = value; }
    }

    public string DriveSerial
    {
        get { return driveSerial_; }
        set { driveSerial_ = value; }
    }

    public string DriveDescription
    {
        get { return driveDescription_; }
        set { driveDescription_ = value; }
    }

    public string DriveFirmware
    {
        get { return driveFirmware_; }
        set { driveFirmware_ = value; }
    }

    public string DriveBus
    {
        get { return driveBus_; }
        set { driveBus_ = value; }
    }

    public bool IsIntel
    {
        get { return isIntel_; }
        set { isIntel_ = value; }
    }

    public bool IsOS
    {
        get { return isOS_; }
        set { isOS_ = value; }
    }

    public bool IsConnectable
    {
        get { return isConnectable_; }
        set { isConnectable_ = value; }
    }

    public bool IsTrimmable
    {
        get { return isTrimmable_; }
        set { isTrimmable_ = value; }
    }

    public int Capacity
    {
        get { return capacity_; }
        set { capacity_ = value; }
    }

    /// <summary>
    /// The constructor for the DriveEntry class.
    /// </summary>
    public DriveEntry(char driveLetter,
                      int driveNumber,
                      string driveSerial,
                      string driveFirmware,
                      string driveDescription,
                      string bus,
                      bool isIntel,
                      bool isOS,
                      bool isConnectable,
                      bool isTrimmable,
                      Int32 capacity)

    {
        driveLetter_ = driveLetter;
        driveNumber_ = driveNumber;
        driveSerial_ = driveSerial;
        driveFirmware_ = driveFirmware;
        driveDescription_ = driveDescription;
        driveBus_ = bus;
        isIntel_ = isIntel;
        isOS_ = isOS;
        isConnectable_ = isConnectable;
        isTrimmable_ = isTrimmable;
        capacity_ = capacity;
    }

    /// <summary>
    /// The 'ToString' method for the DriveEntry class
    /// </summary>
    public override string ToString()
    {
        string toReturn = "";

        // The description doubles as a status marker and is matched as an exact, case-sensitive
        // string before any trimming, so a value with extra spaces falls through to the model-name
        // branch.
        switch (driveDescription_)
        {
            // The Default marker yields an empty line rather than the word itself.
            case "Default":
                
                    toReturn = String.Format("");
                    break;
            // These status texts and the refresh entry are returned unchanged, with no letter and
            // no trimming.
            case "Update Not Needed":
            case "Not Supported":
            case "Non-Intel Drive":
            case "Not Eligible For Update":
            case "Firmware Updated":
                
                    toReturn = driveDescription_;
                break;
            case "Refresh Drive List":
                    toReturn = driveDescription_;
                    break;
            default:
                {
                    // For a model name, letter 'E' and description "  SSD X  " give "E : SSD X",
                    // while letter ' ' gives "No Partition : SSD X".
                    if (driveLetter_ != ' ')
                        toReturn = String.Format("{0} : {1}", driveLetter_, driveDescription_.Trim());
                    else
                        toReturn = String.Format("No Partition : {0}", driveDescription_.Trim());
                }
                break;
        }
        return toReturn;
    }
}
