/// <summary>
/// System configuration row of a Windows service (SuperFetch, ReadyBoost).
/// </summary>
public class WindowsServiceWrapper : SystemConfigurationsWrapper
{
    public WindowsServiceWrapper(string serviceName, string settingName) : base(settingName) { }
}
