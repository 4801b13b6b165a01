/// <summary>
/// Module-level helpers shared by the tools.
/// </summary>
public static unsafe partial class Module1
{
    /// <summary>
    /// Releases native memory; managed memory here needs no release.
    /// </summary>
    public static void delete(void* p)
    {
    }

    public static void DestroyDeviceChanges(DeviceManagement.DEVICE_CHANGES* p)
    {
    }
}

/// <summary>
/// Device-change records of a drive scan.
/// </summary>
public static class DeviceManagement
{
    public struct DEVICE_CHANGES
    {
    }
}
