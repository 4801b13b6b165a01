using System;
using System.Collections.Generic;

/// <summary>
/// One drive of the system: its description, what it supports, and the operations of the tools,
/// sent through the command set that DriveManager chose for it.
/// </summary>
public unsafe partial class Drive
{
    public delegate void ProgressUpdateHandler(object sender, int ProgressValue);

    public event ProgressUpdateHandler UpdateProgress;

    public DriveDescription Info;
    public FunctionsSupported SupportedFunctions;

    protected CommandSet commandSet_;
    protected volatile bool stop_;

    public Drive(DriveDescription info, CommandSet commandSet)
    {
        Info = info;
        commandSet_ = commandSet;
        SupportedFunctions = new FunctionsSupported();
    }

    protected void OnUpdateProgress(int progress)
    {
        ProgressUpdateHandler handler = UpdateProgress;
        if (handler != null)
        {
            handler(this, progress);
        }
    }

    /// <summary>
    /// Asks a running operation to end.
    /// </summary>
    public void Stop()
    {
        stop_ = true;
    }

    public bool StillValid()
    {
        return true;
    }

    public bool StandbyImmediate()
    {
        return commandSet_ != null && commandSet_.StandbyImmediate();
    }

    public bool IdentifyDevice(byte* buffer)
    {
        return commandSet_ != null && commandSet_.IdentifyDevice(buffer);
    }

    public bool SMART(byte code, UInt16 sectors, byte* buffer)
    {
        return commandSet_ != null && commandSet_.SMART(code, sectors, buffer);
    }

    public bool SMARTGetAttributes(List<SmartAttribute> attributes)
    {
        return false;
    }

    public DiagnosticStatus ReadScan(bool full)
    {
        return DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
    }

    public DiagnosticStatus DataIntegrityScan(bool full)
    {
        return DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
    }

    public DiagnosticStatus Trim(bool forceRAID)
    {
        return DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
    }

    public DiagnosticStatus RAIDCheck()
    {
        return DiagnosticStatus.NonRAID;
    }

    public DiagnosticStatus SecureErase()
    {
        return DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
    }
}
