// Stand-in for Windows Management Instrumentation (System.Management), which Mono does not implement: Win32_Service, Win32_OperatingSystem and Win32_Battery from the machine folder.
using System.Collections.Generic;
using System.ServiceProcess;

namespace System.Management
{
    /// <summary>
    /// Only Win32_Service paths keyed by Name are accepted here, and Server and NamespacePath are
    /// ignored, while WMI takes the server and namespace from the path.
    /// </summary>
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementBaseObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object GetPropertyValue(string propertyName)
        {
            if (!Properties.ContainsKey(propertyName))
            {
                throw new ManagementException("Not found");
            }
            return Properties[propertyName];
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            Properties[propertyName] = propertyValue;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private string[] service;

        public ManagementObject() { }

        /// <summary>
        /// Binds to the instance that the path names, e.g. Win32_Service.Name='SysMain'.
        /// </summary>
        public ManagementObject(ManagementPath path)
        {
            string[] parts = path.RelativePath.Split(new char[] { '.', '=' }, 3);

            if (parts[0] != "Win32_Service" || !parts[1].Equals("Name", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid object path");
            }
            service = ServiceTable.Find(parts[2].Trim('\'', '"'));
            ManagementClass.FillService(this, service);
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // This returns an empty object for any methodName, while WMI returns one that holds
            // the input parameters of that method.
            return new ManagementBaseObject();
        }

        /// <summary>
        /// Win32_Service.ChangeStartMode: writes the new start mode to services.txt.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            string mode;
            ManagementBaseObject result = new ManagementBaseObject();

            if (methodName != "ChangeStartMode" || service == null)
            {
                throw new ManagementException("Method not found");
            }
            mode = (string)inParameters.GetPropertyValue("StartMode");
            // Win32_Service reports the start mode Automatic as Auto
            service[1] = (mode == "Automatic") ? "Auto" : mode;
            ServiceTable.Save(service);
            ManagementClass.FillService(this, service);
            // The options argument is ignored and ReturnValue is always 0 here, while WMI returns
            // the method's own result code.
            result.SetPropertyValue("ReturnValue", 0u);
            return result;
        }
    }

    public class ManagementPath
    {
        public string Server;
        public string NamespacePath;
        public string RelativePath;
    }

    public class ManagementClass
    {
        private string className;

        public ManagementClass(string path)
        {
            // Everything up to the last colon is dropped, so any server or namespace reaches the
            // same three classes; WMI binds to the class in the namespace the path names.
            className = path.Substring(path.LastIndexOf(':') + 1);
        }

        /// <summary>
        /// Nothing is held open here.
        /// </summary>
        public void Dispose()
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            Dictionary<string, string> machine = Machine.Read("machine.txt");
            ManagementObject instance;
            int batteries;

            if (className == "Win32_Service")
            {
                foreach (string[] service in ServiceTable.All())
                {
                    instance = new ManagementObject();
                    FillService(instance, service);
                    instances.Add(instance);
                }
            }
            else if (className == "Win32_OperatingSystem")
            {
                instance = new ManagementObject();
                instance.SetPropertyValue("Version", OSVersion(machine["os"]));
                instance.SetPropertyValue("ProductType", UInt32.Parse(Machine.Get(machine, "producttype", "1")));
                instances.Add(instance);
            }
            else if (className == "Win32_Battery")
            {
                batteries = Int32.Parse(Machine.Get(machine, "batteries", "0"));
                for (int i = 0; i < batteries; i++)
                {
                    instance = new ManagementObject();
                    instance.SetPropertyValue("DeviceID", "Battery " + i);
                    instances.Add(instance);
                }
            }
            else
            {
                throw new ManagementException("Invalid class");
            }
            return instances;
        }

        /// <summary>
        /// The version number Windows reports for the release named in machine.txt.
        /// </summary>
        private static string OSVersion(string os)
        {
            switch (os)
            {
                case "XP": return "5.1.2600";
                case "XPx64":
                case "SERVER2003": return "5.2.3790";
                case "VISTA":
                case "SERVER2008": return "6.0.6002";
                case "WIN7": return "6.1.7601";
            }
            throw new ManagementException("Unknown os " + os);
        }

        internal static void FillService(ManagementBaseObject instance, string[] service)
        {
            instance.SetPropertyValue("Name", service[0]);
            instance.SetPropertyValue("StartMode", service[1]);
        }
    }

    /// <summary>
    /// The instances of a class, in a list; GetEnumerator gives WMI's enumerator type.
    /// </summary>
    public class ManagementObjectCollection : List<ManagementBaseObject>
    {
        public new ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(this);
        }

        /// <summary>
        /// Nothing is held open here.
        /// </summary>
        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator
        {
            private List<ManagementBaseObject>.Enumerator items;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> list)
            {
                items = list.GetEnumerator();
            }

            public bool MoveNext()
            {
                return items.MoveNext();
            }

            public void Dispose()
            {
                items.Dispose();
            }

            public ManagementBaseObject Current
            {
                get
                {
                    return items.Current;
                }
            }
        }
    }
}
