// Stand-in for Windows' service control manager (System.ServiceProcess.ServiceController), which Mono does not implement.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus { Stopped = 1, StartPending, StopPending, Running, ContinuePending, PausePending, Paused }

    public class ServiceController
    {
        public ServiceController(string name) { }
        public ServiceControllerStatus Status { get { return ServiceControllerStatus.Stopped; } }
        public void Stop() { }
    }
}
