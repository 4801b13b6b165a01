/*
 * Static entry points for drive diagnostics and system tuning. Each drive operation builds a fresh
 * DriveManager, runs CreateDriveCollection and fetches the drive by index. It then walks a fixed
 * ladder of checks and returns the DiagnosticStatus of the first one that fails, calling the
 * drive's own operation only when all pass, so the ladder order decides which error a drive with
 * several problems gets. The service helpers wrap WindowsService for EMDMgmt and SysMain, and the
 * defrag and DIPM helpers gate on Module1's OS string or on portability. Calls share no state
 * except the static ScanProgress event.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;

internal unsafe class ToolboxFunctions
{

    // Get Readyboost Status
    public static string ReadyBoostStatus()
    {
        // For EMDMgmt, serviceStatus skips its registry branch, so the answer rests on the WMI
        // start mode alone. A start mode of "disabled" in any letter case gives Disabled, any
        // other mode gives Enabled, and a missing service gives "Service not found".
        WindowsService service = null;

        service = new WindowsService("EMDMgmt");

        return service.serviceStatus();
    }

    // Get Superfetch Status
    public static string SuperFetchStatus()
    {
        // SysMain takes serviceStatus's registry path. On XP, SERVER2003 and XPx64 the prefetch
        // registry values alone decide the answer; elsewhere, enabled registry values report
        // Enabled before the start mode is even looked at.
        WindowsService service = null;

        service = new WindowsService("SysMain");

        return service.serviceStatus();
    }

    // Get Scheduled Defrag Status
    public static string ScheduledDefragStatus()
    {
        string status;
        DriveManager myDriveMgr = null;
        ScheduledDefrag myScheduledDefrag = null;

        status = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        // Every DriveManager in this class gets CreateDriveCollection before any query on it, and
        // each is a local that is never reused, so every call enumerates drives afresh.
        myDriveMgr.CreateDriveCollection();

        myScheduledDefrag = new ScheduledDefrag();

        //Scheduled Defrag Task
        if (Module1.getOS() == "VISTA" || Module1.getOS() == "SERVER2008")
        {
            // Only an exact VISTA or SERVER2008 string reaches this test; any other value, WIN7
            // for example, falls through to "Not applicable".
            if (!myDriveMgr.IsMultiDriveTypeSystem())
            {
                status = myScheduledDefrag.defragTaskStatus();
            }
            else
            {
                status = "Not applicable on a multi-drive system";
            }
        }
        else
        {
            status = "Not applicable";
        }

        return status;
    }

    public static string DIPMStatus()
    {
        string status;
        DriveManager dm = null;

        // Non-portable systems stop here with "Not applicable" before any drive is enumerated.
        if (Module1.IsPortable())
        {
            dm = new DriveManager();
            dm.CreateDriveCollection();

            // An unsupported system gives "Not applicable"; otherwise the current DIPM state is
            // read without being changed.
            if (dm.IsDIPMSupported())
            {
                if (dm.IsDIPMEnabled())
                {
                    status = "DIPM Enabled";
                }
                else
                {
                    status = "DIPM Not Enabled";
                }
            }
            else
            {
                status = "Not applicable";
            }
        }
        else
        {
            status = "Not applicable";
        }

        return status;
    }

    public static string DriveManagerDriveList()
    {
        DriveManager myDriveMgr = null;

        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        // The list text is whatever DriveManager.ToString produces for the freshly built
        // collection.
        return myDriveMgr.ToString();
    }

    /// <summary>
    /// Progress of the scans that RunDriveReadScan and RunDriveDataIntegrityScan run; the sender
    /// is the scan's drive, which Stop ends.
    /// </summary>
    public static event Drive.ProgressUpdateHandler ScanProgress;

    // Run Drive Read Scan
    public static DiagnosticStatus RunDriveReadScan(Int32 driveIndex,
        [MarshalAs(UnmanagedType.U1)]bool full)
    {
        // No drive at the index gives ERROR_NO_DRIVE. ReadScan unsupported, or a non-Intel drive,
        // gives ERROR_TOOL_NOT_SUPPORTED. Otherwise the scan runs with its progress wired to
        // ScanProgress, and the scan's own status is returned.
        Drive driveObject = null;
        DiagnosticStatus opStatus;
        DriveManager myDriveMgr = null;

        driveObject = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        driveObject = myDriveMgr.GetDrive(driveIndex);

        //If DriveDescription object not blank, then get information, not supported return ERROR_TOOL_NOT_SUPPORTED
        if (!(driveObject is null))
        {
            // Support is checked before the Intel test, and both failures give the same code, so a
            // caller cannot tell them apart.
            if (driveObject.SupportedFunctions.ReadScan)
            {
                if (driveObject.Info.IsIntel)
                {
                    // Inside the class, ScanProgress is the event's delegate, so this adds only
                    // the handlers attached at this moment; handlers attached to ScanProgress
                    // later do not reach this scan.
                    driveObject.UpdateProgress += ScanProgress;
                    opStatus = driveObject.ReadScan(full);
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
                }
            }
            else
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
            }
        }
        else
        {
            opStatus = DiagnosticStatus.ERROR_NO_DRIVE;
        }

        return opStatus;
    }

    public static DiagnosticStatus RunDriveDataIntegrityScan(Int32 driveIndex,
        [MarshalAs(UnmanagedType.U1)]bool full)
    {
        // A CSMI drive gives ERROR_TOOL_NOT_SUPPORTED before anything else is read, and a drive
        // without FitnessTest gets a partition or letter error. Only an Intel drive that passes
        // both checks runs the scan; a non-Intel drive gets ERROR_TOOL_NOT_SUPPORTED.
        Drive driveObject = null;
        DiagnosticStatus opStatus;
        DriveManager myDriveMgr = null;

        driveObject = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        driveObject = myDriveMgr.GetDrive(driveIndex);

        //If DriveDescription object not blank, then get information, not supported return ERROR_TOOL_NOT_SUPPORTED
        if (!(driveObject is null))
        {
            if (driveObject.Info.IsCSMI)
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
            }
            else if (!driveObject.SupportedFunctions.FitnessTest)
            {
                // A missing FitnessTest is reported as a volume problem: with a partition, the
                // drive lacks a letter; without one, it lacks a partition. CSMI drives never get
                // here, so a CSMI drive with no partition gets ERROR_TOOL_NOT_SUPPORTED, not
                // ERROR_NO_PARTITION.
                if (driveObject.Info.HasPartition)
                {
                    opStatus = DiagnosticStatus.ERROR_NO_DRIVE_LETTER;
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_NO_PARTITION;
                }
            }
            else if (driveObject.Info.IsIntel)
            {
                // This takes the same snapshot of ScanProgress handlers as RunDriveReadScan does.
                driveObject.UpdateProgress += ScanProgress;
                opStatus = driveObject.DataIntegrityScan(full);
            }
            else
            {
                //Intel drives only
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
            }
        }
        else
        {
            opStatus = DiagnosticStatus.ERROR_NO_DRIVE;
        }

        return opStatus;
    }




    // Identify Drive
    public static DiagnosticStatus GetIdentifyDeviceInfo(Int32 driveIndex,
        byte *buffer)
    {
        // The caller owns buffer, and it must be large enough for what the drive's IdentifyDevice
        // writes; ATA.IdentifyDevice, for one, transfers a 512-byte block. A false return maps to
        // ERROR_FAILED, which is distinct from ERROR_TOOL_NOT_SUPPORTED for a drive without ID
        // support.
        Drive driveObject = null;
        DiagnosticStatus opStatus;
        DriveManager myDriveMgr = null;

        driveObject = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        driveObject = myDriveMgr.GetDrive(driveIndex);

        //If DriveDescription object not blank, then get information, not supported return ERROR_TOOL_NOT_SUPPORTED
        if (!(driveObject is null))
        {
            if (driveObject.SupportedFunctions.ID)
            {
                if (driveObject.IdentifyDevice(buffer))
                {
                    opStatus = DiagnosticStatus.PASSED; //Passed
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_FAILED; //Error
                }
            }
            else
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED; //Error, tool not supported
            }
        }
        else
        {
            opStatus = DiagnosticStatus.ERROR_NO_DRIVE; //Error, no drive
        }

        return opStatus;
    }

    // Get SMART Information
    public static DiagnosticStatus GetSMARTInfo(Int32 driveIndex,
        byte* dataBuffer, byte* thresholdBuffer)
    {
        // Reads SMART data into dataBuffer and thresholds into thresholdBuffer, one sector each.
        // ATA.SMART with one sector moves 512 bytes per read, so each buffer needs that much room.
        Drive driveObject = null;
        bool status;
        DiagnosticStatus opStatus;
        DriveManager myDriveMgr = null;

        driveObject = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        driveObject = myDriveMgr.GetDrive(driveIndex);
        status = false;

        if (!(driveObject is null))
        {
            if (driveObject.SupportedFunctions.Smart)
            {
                status = driveObject.SMART(0xD0, //SMART READ DATA
                    1, dataBuffer);

                // The threshold read is attempted only after the data read succeeds. If the first
                // read fails, thresholdBuffer is never passed to the drive and the result is
                // ERROR_FAILED.
                if (status)
                {
                    status = driveObject.SMART(0xD1, 1, //SMART READ THRESHOLDS
                        thresholdBuffer);
                }

                // PASSED needs both reads to succeed; a failed threshold read gives ERROR_FAILED
                // even though the data read completed.
                if (status)
                {
                    opStatus = DiagnosticStatus.PASSED; //Passed
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_FAILED; //Error
                }
            }
            else
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
            }
        }
        else
        {
            opStatus = DiagnosticStatus.ERROR_NO_DRIVE;
        }

        return opStatus;
    }

    //Evaluate Diagnostic status
    public static string EvalDiagnosticStatus (Int32 status)
    {
        // Each case casts an enum member to int, and C# requires case labels to differ, so two
        // members sharing a value would stop this from compiling. Both RAID_DETECTED codes map to
        // the same text.
        string statusResult;

        switch (status)
        {
            case (int)DiagnosticStatus.NONE:
                {
                    statusResult = "None";
                    break;
                }
            case (int)DiagnosticStatus.PENDING:
                {
                    statusResult = "Pending";
                    break;
                }
            case (int)DiagnosticStatus.RUNNING:
                {
                    statusResult = "Running";
                    break;
                }
            case (int)DiagnosticStatus.STOPPING:
                {
                    statusResult = "Stopping";
                    break;
                }
            case (int)DiagnosticStatus.STOPPED:
                {
                    statusResult = "Stopped";
                    break;
                }
            case (int)DiagnosticStatus.PASSED:
                {
                    statusResult = "Passed";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_FAILED:
                {
                    statusResult = "ERROR - Failed";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_NO_PARTITION:
                {
                    statusResult = "ERROR - No Partition";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_NO_DRIVE_LETTER:
                {
                    statusResult = "ERROR - No Drive Letter";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_DYNAMIC_DRIVE:
                {
                    statusResult = "ERROR - Invalid Dynamic drive";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_NO_DRIVE:
                {
                    statusResult = "ERROR - No Drive";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_NO_FREE_SPACE:
                {
                    statusResult = "ERROR - No Free Space";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED:
                {
                    statusResult = "ERROR - Tool not supported";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_TRIM_FILE_CREATION_FAILED:
                {
                    statusResult = "ERROR - Trim File Creation Failed";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_PROGRAM_ERROR:
                {
                    statusResult = "ERROR - Program Error";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_NOT_ENOUGH_FREE_SPACE:
                {
                    statusResult = "ERROR - Not enough free space";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_RAID_DETECTED:
                {
                    statusResult = "ERROR - RAID detected";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_RAID_DETECTED_WMI:
                {
                    statusResult = "ERROR - RAID detected";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_POSSIBLE_RAID_DETECTED:
                {
                    statusResult = "ERROR - Possible RAID detected";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_RAID_PROMPT_CANCELLED:
                {
                    statusResult = "ERROR - RAID prompt Cancelled";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_TRIM_VSS_ERROR:
                {
                    statusResult = "ERROR - Trim VSS Error";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_VSS_DATA_FOUND_XP:
                {
                    statusResult = "ERROR - VSS data found on XP";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_VSS_DATA_FOUND_SERVER2003:
                {
                    statusResult = "ERROR - VSS data found on Server 2003";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_TRIM_FOLDER_DELETED:
                {
                    statusResult = "ERROR - Trim Folder Deleted";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_NOT_NTFS:
                {
                    statusResult = "ERROR - Not NTFS";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_PARTITION_FOUND:
                {
                    statusResult = "ERROR - Partition found";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_USE_SLOW_METHOD:
                {
                    statusResult = "ERROR - Use slow method";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_VSS_PROMPT_CANCELED:
                {
                    statusResult = "ERROR - VSS Prompt Cancelled";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_SECURITY_FROZEN:
                {
                    statusResult = "ERROR - Security Frozen";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_VSS_DISABLED:
                {
                    statusResult = "ERROR - VSS Disabled";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_INVALID_PARAMETERS:
                {
                    statusResult = "ERROR - Invalid Parameters";
                    break;
                }
            case (int)DiagnosticStatus.ERROR_INVALID_FILE:
                {
                    statusResult = "ERROR - Invalid File";
                    break;
                }
            default:
                // A code that matches no case keeps its number in the text: if 250 matched none,
                // the result would be "ERROR - Unknown status code: 250".
                statusResult = "ERROR - Unknown status code: " + status;
                break;
        }

        //return status string
        return statusResult;
    }

    // Run Optimizer
    public static DiagnosticStatus RunOptimizer(Int32 driveIndex,
        [MarshalAs(UnmanagedType.U1)]bool forceRAID)
    {
        // A null from GetDrive is passed on unchanged, so the Drive overload returns
        // ERROR_NO_DRIVE for a bad index.
        Drive driveObject = null;
        DriveManager myDriveMgr = null;

        driveObject = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        driveObject = myDriveMgr.GetDrive(driveIndex);
        return RunOptimizer(driveObject, forceRAID);
    }

    /// <summary>
    /// The optimizer's checks and run on one drive; the Tools panel's Trimmer runs it too.
    /// </summary>
    public static DiagnosticStatus RunOptimizer(Drive driveObject, bool forceRAID)
    {
        // Checks run in this order and the first failure wins: untrimmable or CSMI, VSS off, no
        // letter, not NTFS, dynamic, non-Intel. Only a drive that passes all of them reaches Trim.
        // A letterless non-NTFS drive on a machine with VSS off therefore reports
        // ERROR_VSS_DISABLED.
        DiagnosticStatus opStatus;

        //If DriveDescription object not blank, then get information
        if (!(driveObject is null))
        {
            if ((driveObject.Info.IsTrimmable == false) || (driveObject.Info.IsCSMI))
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED; //Error, tool not supported
            }
            else if (!Module1.IsVSSEnabled())
            {
                // VSS is a machine-wide check, placed before any test of the drive's volume.
                opStatus = DiagnosticStatus.ERROR_VSS_DISABLED;
            }
            else if (driveObject.Info.Letter == " ")
            {
                // HasPartition tells a partition without a letter apart from a disk with no
                // partition at all. Letter is compared by value, so a null or empty Letter is not
                // a single space and moves on to the NTFS check.
                if (driveObject.Info.HasPartition)
                {
                    opStatus = DiagnosticStatus.ERROR_NO_DRIVE_LETTER;
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_NO_PARTITION;
                }
            }
            else if (!driveObject.Info.IsNTFS)
            {
                opStatus = DiagnosticStatus.ERROR_NOT_NTFS;
            }
            else if (driveObject.Info.IsDynamic)
            {
                opStatus = DiagnosticStatus.ERROR_DYNAMIC_DRIVE;
            }
            else
            {
                if (driveObject.Info.IsIntel)
                {
                    // forceRAID is handed to Drive.Trim unchanged, and Trim's status becomes this
                    // method's result.
                    opStatus = driveObject.Trim(forceRAID);
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED; //Error, tool not supported
                }
            }
        }
        else
        {
            opStatus = DiagnosticStatus.ERROR_NO_DRIVE; //Error, no drive
        }

        return opStatus;
    }

    public static DiagnosticStatus RunSecureErase(Int32 driveIndex)
    {
        Drive driveObject = null;
        DriveManager myDriveMgr = null;

        driveObject = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        // As with RunOptimizer, a bad index yields a null drive and ERROR_NO_DRIVE from the
        // overload.
        driveObject = myDriveMgr.GetDrive(driveIndex);
        return RunSecureErase(driveObject);
    }

    /// <summary>
    /// The secure erase's checks and run on one drive; the Tools panel's SecureErase runs it too.
    /// </summary>
    public static DiagnosticStatus RunSecureErase(Drive driveObject)
    {
        // Preconditions in order: not CSMI, no letter and no partition, not security-frozen, erase
        // supported, Intel. The first failure decides the status, and only a drive that passes all
        // five reaches SecureErase.
        DiagnosticStatus opStatus;

        //If DriveDescription object not blank, then get information
        if (!(driveObject is null))
        {
            if (driveObject.Info.IsCSMI)
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
            }
            else if (driveObject.Info.Letter != " " || driveObject.Info.HasPartition)
            {
                // Any letter other than a single space, null included, or any partition blocks the
                // erase; for example, Letter "E" with no partition still gives
                // ERROR_PARTITION_FOUND.
                opStatus = DiagnosticStatus.ERROR_PARTITION_FOUND;
            }
            else if (driveObject.Info.IsSecurityFrozen)
            {
                // A frozen drive gets StandbyImmediate before the error is returned. This comes
                // before the support check, so an unsupported frozen drive still gets the call,
                // and the status is ERROR_SECURITY_FROZEN whatever StandbyImmediate returns.
                driveObject.StandbyImmediate();
                opStatus = DiagnosticStatus.ERROR_SECURITY_FROZEN;
            }
            else if (!driveObject.SupportedFunctions.SecureErase)
            {
                opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
            }
            else
            {
                if (driveObject.Info.IsIntel)
                {
                    opStatus = driveObject.SecureErase();
                }
                else
                {
                    opStatus = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED; //Error, tool not supported
                }
            }
        }
        else
        {
            opStatus = DiagnosticStatus.ERROR_NO_DRIVE; //Error, no drive
        }

        return opStatus;
    }

    //Disable Scheduled Defrag
    public static string OptimizeScheduledDefrag()
    {
        // Uses the same OS and multi-drive gating as ScheduledDefragStatus, but the allowed branch
        // calls disableSetting and returns its string instead of reading the task status.
        string status;
        DriveManager myDriveMgr = null;
        ScheduledDefrag myScheduledDefrag = null;

        status = null;

        //create DriveManager object
        myDriveMgr = new DriveManager();
        myDriveMgr.CreateDriveCollection();

        myScheduledDefrag = new ScheduledDefrag();

        //Scheduled Defrag Task
        if (Module1.getOS() == "VISTA" || Module1.getOS() == "SERVER2008")
        {
            if (!myDriveMgr.IsMultiDriveTypeSystem())
            {
                status = myScheduledDefrag.disableSetting();

            }
            else
            {
                status = "Not applicable on a multi-drive system";
            }
        }
        else
        {
            status = "Not applicable";
        }

        return status;
    }

    // Disable Readyboost
    public static string OptimizeReadyBoost()
    {
        // optimize on EMDMgmt sets the start mode to Disabled and stops the service. The status is
        // then read again, so the returned string reflects the state after the change.
        WindowsService service = null;

        service = new WindowsService("EMDMgmt");
        service.optimize();

        return service.serviceStatus();
    }

    // Disable Superfetch
    public static string OptimizeSuperFetch()
    {
        // For SysMain, optimize also writes 0 to the prefetch registry values. These are what
        // serviceStatus reads alone on XP, SERVER2003 and XPx64, and what it checks first
        // elsewhere.
        WindowsService service = null;

        service = new WindowsService("SysMain");
        service.optimize();

        return service.serviceStatus();
    }

    // Disable DIPM
    public static string OptimizeDIPM()
    {
        string status;
        DriveManager dm = null;

        // Only portable systems are changed; on others, no DriveManager is created and nothing is
        // touched.
        if (Module1.IsPortable() == true)
        {
            dm = new DriveManager();
            dm.CreateDriveCollection();

            if (dm.IsDIPMSupported())
            {
                // EnableDIPM is called and the state is then read back, so the string reports what
                // IsDIPMEnabled sees afterward rather than what the call returned.
                dm.EnableDIPM();
                if (dm.IsDIPMEnabled())
                {
                    status = "DIPM Enabled";
                }
                else
                {
                    status = "DIPM Not Enabled";
                }
            }
            else
            {
                status = "Not applicable";
            }
        }
        else
        {
            //does not apply to desktop platform
            status = "Not applicable";
        }

        return status;
    }
} //end ToolboxFunctions class
