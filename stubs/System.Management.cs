// Stand-in for Windows Management Instrumentation (System.Management), which Mono does not implement.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementBaseObject
    {
        public object GetPropertyValue(string propertyName) { return null; }
        public void SetPropertyValue(string propertyName, object propertyValue) { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        public ManagementObject(ManagementPath path) { }
        public ManagementBaseObject GetMethodParameters(string methodName) { return new ManagementBaseObject(); }
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options) { return null; }
    }

    public class ManagementPath
    {
        public string Server;
        public string NamespacePath;
        public string RelativePath;
    }

    public class ManagementClass
    {
        public ManagementClass(string path) { }
        public ManagementObjectCollection GetInstances() { return new ManagementObjectCollection(); }
    }

    public class ManagementObjectCollection
    {
        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(); }

        public class ManagementObjectEnumerator
        {
            public bool MoveNext() { return false; }
            public ManagementBaseObject Current { get { return null; } }
        }
    }
}
