// Stand-in for Windows Management Instrumentation (System.Management), which Mono does not implement: Win32_Service, Win32_OperatingSystem and Win32_Battery from the machine folder.
using System.Collections;
using System.Collections.Generic;
using System.ServiceProcess;

namespace System.Management
{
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
                throw new ManagementException("Not found");
            return Properties[propertyName];
        }

        public void SetPropertyValue(string propertyName, object propertyValue) { Properties[propertyName] = propertyValue; }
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
                throw new ManagementException("Invalid object path");
            service = ServiceTable.Find(parts[2].Trim('\'', '"'));
            ManagementClass.FillService(this, service);
        }

        public ManagementBaseObject GetMethodParameters(string methodName) { return new ManagementBaseObject(); }

        /// <summary>
        /// Win32_Service.ChangeStartMode: writes the new start mode to services.txt.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            if (methodName != "ChangeStartMode" || service == null)
                throw new ManagementException("Method not found");
            string mode = (string)inParameters.GetPropertyValue("StartMode");
            service[1] = (mode == "Automatic") ? "Auto" : mode;
            ServiceTable.Save(service);
            ManagementClass.FillService(this, service);
            ManagementBaseObject result = new ManagementBaseObject();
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

        public ManagementClass(string path) { className = path.Substring(path.LastIndexOf(':') + 1); }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            Dictionary<string, string> machine = (className == "Win32_Service") ? null : Machine.Read("machine.txt");
            if (className == "Win32_Service")
            {
                foreach (string[] service in ServiceTable.All())
                {
                    ManagementObject instance = new ManagementObject();
                    FillService(instance, service);
                    instances.Items.Add(instance);
                }
            }
            else if (className == "Win32_OperatingSystem")
            {
                ManagementObject os = new ManagementObject();
                os.SetPropertyValue("Version", OSVersion(machine["os"]));
                os.SetPropertyValue("ProductType", UInt32.Parse(Machine.Get(machine, "producttype", "1")));
                instances.Items.Add(os);
            }
            else if (className == "Win32_Battery")
            {
                int batteries = Int32.Parse(Machine.Get(machine, "batteries", "0"));
                for (int i = 0; i < batteries; i++)
                {
                    ManagementObject battery = new ManagementObject();
                    battery.SetPropertyValue("DeviceID", "Battery " + i);
                    instances.Items.Add(battery);
                }
            }
            else
                throw new ManagementException("Invalid class");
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
            instance.SetPropertyValue("State", service[2]);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal List<ManagementBaseObject> Items = new List<ManagementBaseObject>();

        public int Count { get { return Items.Count; } }

        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(Items); }

        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }

        public class ManagementObjectEnumerator
        {
            private List<ManagementBaseObject> items;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> items) { this.items = items; }

            public bool MoveNext() { return ++index < items.Count; }

            public ManagementBaseObject Current { get { return items[index]; } }
        }
    }
}
