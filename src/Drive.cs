using System;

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

    /// <summary>
    /// True while the drive still answers IDENTIFY with the same serial number.
    /// </summary>
    public bool StillValid()
    {
        byte* buffer = stackalloc byte[512];
        return IdentifyDevice(buffer) && DriveManager.AtaString(buffer, 10, 20) == Info.SerialNumber;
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
}
