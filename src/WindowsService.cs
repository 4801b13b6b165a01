/*
 * Wraps one Windows service, named at construction, for reading and changing its state. WMI's
 * Win32_Service class finds the service, reads its start mode and runs ChangeStartMode, and
 * ServiceController stops it. For SysMain, the PrefetchParameters registry values also count
 * toward its status, and optimize clears them. serviceName must be set before serviceStatus or
 * optimize is called, since both call Equals on it.
 */
using System;
using System.Management;
using Microsoft.Win32;
using System.ServiceProcess;
using Microsoft.Win32.SafeHandles;

class WindowsService
{
    private string serviceName;

    /// <summary>
    /// Returns null when the enumeration finds no such service. Otherwise it returns a new object
    /// bound by path to Win32_Service.Name='name' in root\CIMV2 on the local machine, on which WMI
    /// methods such as ChangeStartMode can be invoked.
    /// </summary>
    private ManagementObject getService()
    {
        ManagementPath path;
        ManagementObject service = null;
        ManagementBaseObject myService = null;

        path = null;
        service = null;

        //Get Service object
        myService = getBaseService();

        if (null != myService)
        {
            path = new ManagementPath();
            path.Server = System.Environment.MachineName;
            path.NamespacePath = "root\\CIMV2";
            path.RelativePath = "Win32_Service.Name='" + this.serviceName + "'";

            service = new ManagementObject(path);
        }

        return service;
    }

    /// <summary>
    /// Walks every Win32_Service instance and stops at the first whose Name equals serviceName by
    /// ordinal, case-sensitive comparison. Each non-match resets service to null, so finishing the
    /// loop without a match returns null.
    /// </summary>
    private ManagementBaseObject getBaseService()
    {
        ManagementBaseObject service = null;
        ManagementObjectCollection.ManagementObjectEnumerator enumerator;
        ManagementObjectCollection mc;
        ManagementClass mClass = null;

        mc = null;
        enumerator = null;
        service = null;

        mClass = new ManagementClass("Win32_Service");
        mc = mClass.GetInstances();
        enumerator = mc.GetEnumerator();

        while (enumerator.MoveNext())
        {
            service = enumerator.Current;
            if (service.GetPropertyValue("Name").ToString().Equals(this.serviceName))
            {
                break;
            }
            else
            {
                service = null;
            }
        }
        enumerator.Dispose();
        mc.Dispose();
        mClass.Dispose();

        return service;
    }

    /// <summary>
    /// A missing value name yields the default 0 from Registry.GetValue and so counts as off. On
    /// VISTA, WIN7 and SERVER2008, either value being non-zero means enabled; elsewhere only
    /// EnablePrefetcher counts. For example, EnableSuperfetch 3 with EnablePrefetcher 0 is enabled
    /// on WIN7 but not on XP.
    /// </summary>
    private bool IsSuperFetchRegistryEnabled()
    {
        bool isRegistryEnabled;
        Int32 enableSuperfetch;
        Int32 enablePrefetcher = 0;
        string regPath = null;

        regPath = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters";
        // Int16.Parse throws OverflowException for a stored value outside -32768 to 32767.
        enableSuperfetch = (Int16.Parse(Registry.GetValue(regPath,
            "EnableSuperfetch", 0).ToString()));
        enablePrefetcher = (Int16.Parse(Registry.GetValue(regPath,
            "EnablePrefetcher", 0).ToString()));

        if (Module1.getOS() == "VISTA" || Module1.getOS() == "WIN7" || Module1.getOS() == "SERVER2008")
        {
            if (enableSuperfetch != 0 || enablePrefetcher != 0)
            {
                isRegistryEnabled = true;
            }
            else
            {
                isRegistryEnabled = false;
            }
        }
        else
        {
            if (enablePrefetcher != 0)
            {
                isRegistryEnabled = true;
            }
            else
            {
                isRegistryEnabled = false;
            }
        }

        return isRegistryEnabled;
    }

    /// <summary>
    /// Writes only for SysMain; any other name leaves the registry unchanged. An Int32 value is
    /// stored as REG_DWORD.
    /// </summary>
    private void setRegistryValue(Int32 value)
    {
        string path = null;

        if (this.serviceName.Equals("SysMain"))
        {
            path = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters";

            // EnableSuperfetch is written on the OS list that reads it, while EnablePrefetcher is
            // written on every OS.
            if (Module1.getOS() == "VISTA" || Module1.getOS() == "WIN7" || Module1.getOS() == "SERVER2008")
            {
                Registry.SetValue(path, "EnableSuperfetch", value);
            }
            Registry.SetValue(path, "EnablePrefetcher", value);
        }
    }

    //args, one word representing service class
    public WindowsService(string _serviceName)
    {
        this.serviceName = _serviceName;
    }

    public WindowsService()
    {
        this.serviceName = null;
    }

    /// <summary>
    /// Nothing happens when the service is not found. The start mode is changed through WMI first,
    /// and then the service is stopped.
    /// </summary>
    public void disableService()
    {
        ManagementObject service = null;
        ManagementBaseObject inParams = null;

        service = null;

        service = getService();
        if (null != service)
        {
            inParams = service.GetMethodParameters("ChangeStartMode");
            inParams.SetPropertyValue("startmode", "Disabled");

            service.InvokeMethod("ChangeStartMode", inParams, null);

            this.stopService();
        }
    }

    /// <summary>
    /// On XP, SERVER2003 and XPx64, SysMain's answer comes from the registry alone. Otherwise an
    /// enabled registry value reports Enabled regardless of start mode, and the lower-cased start
    /// mode decides the rest. For example, SysMain on WIN7 with both registry values at 0 and start
    /// mode "Disabled" gives Disabled.
    /// </summary>
    public string serviceStatus()
    {
        string status;
        bool isRegistryEnabled;
        ManagementBaseObject service = null;
        string startMode;

        status = null;
        service = getBaseService();
        status = null;
        isRegistryEnabled = false;

        startMode = null;

        if (this.serviceName.Equals("SysMain"))
        {
            isRegistryEnabled = IsSuperFetchRegistryEnabled();

            if (Module1.getOS() == "XP" || Module1.getOS() == "SERVER2003" ||
                Module1.getOS() == "XPx64")
            {
                if (isRegistryEnabled == true)
                {
                    return "Enabled";
                }
                else
                {
                    return "Disabled";
                }
            }
        }

        if (null != service)
        {
            startMode = (string)service.GetPropertyValue("startmode");

            if (isRegistryEnabled)
            {
                status = "Enabled";
            }
            else if (startMode.ToLower().Equals("disabled"))
            {
                status = "Disabled";
            }
            else
            {
                status = "Enabled";
            }
        }
        else
        {
            status = "Service not found";
        }


        return status;
    }

    /// <summary>
    /// Stop is requested only when the service is neither Stopped nor StopPending.
    /// ServiceController.Stop does not wait for the stop to finish, and the controller is disposed
    /// in finally.
    /// </summary>
    public void stopService()
    {
        ServiceController myService = null;

        myService = new ServiceController(this.serviceName);

        try
        {
            if ((myService.Status != ServiceControllerStatus.Stopped) &&
                (myService.Status != ServiceControllerStatus.StopPending))
            {
                myService.Stop();
            }
        }
        finally
        {
            myService.Dispose();
        }
    }

    //Show Service Name
    public string getServiceName()
    {
        return this.serviceName;
    }

    /// <summary>
    /// SysMain is disabled and its registry values are set to 0, EMDMgmt is only disabled, and any
    /// other name is left alone.
    /// </summary>
    public void optimize()
    {
        if (this.serviceName.Equals("SysMain"))
        {
            this.disableService();
            this.setRegistryValue(0);
        }
        else if (this.serviceName.Equals("EMDMgmt"))
        {
            this.disableService();
        }
    }
}
