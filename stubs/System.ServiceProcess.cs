// Stand-in for Windows' service control manager (System.ServiceProcess.ServiceController), which Mono does not implement: the services of services.txt in the machine folder.
using System.Collections.Generic;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus { Stopped = 1, StartPending, StopPending, Running, ContinuePending, PausePending, Paused }

    public class ServiceController
    {
        private string name;

        public ServiceController(string name)
        {
            this.name = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                // The state is read from services.txt on every get, while ServiceController caches
                // the status until Refresh is called.
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), ServiceTable.Find(name)[2], true);
            }
        }

        public void Stop()
        {
            string[] service = ServiceTable.Find(name);

            // The state becomes Stopped at once, while the real Stop only asks the service to
            // stop, so its status can read StopPending first.
            service[2] = "Stopped";
            ServiceTable.Save(service);
        }

        /// <summary>
        /// No service handle is held here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The service database: one line per service in services.txt, "Name StartMode State".
    /// </summary>
    internal static class ServiceTable
    {
        internal static List<string[]> All()
        {
            List<string[]> services = new List<string[]>();

            foreach (string line in Machine.Lines("services.txt"))
            {
                services.Add(line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return services;
        }

        internal static string[] Find(string name)
        {
            foreach (string[] service in All())
            {
                if (service[0].Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return service;
                }
            }
            throw new InvalidOperationException("Service " + name + " was not found on computer '.'.");
        }

        internal static void Save(string[] service)
        {
            string[] lines = File.ReadAllLines(Machine.PathOf("services.txt"));

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Split(' ', '\t')[0].Equals(service[0], StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = string.Join(" ", service);
                }
            }
            File.WriteAllLines(Machine.PathOf("services.txt"), lines);
        }
    }
}
