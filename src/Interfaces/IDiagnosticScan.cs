namespace Interfaces
{
    /// <summary>
    /// A diagnostic of two sub-tests, read scan and data integrity, as gui.DiagnosticPanel shows
    /// it. Status events carry a DiagnosticStatus code and a result: 0 passed, 1 failed, 2 not
    /// finished.
    /// </summary>
    public interface IDiagnosticScan
    {
        event ToolboxFunction.StartedHandler Started;
        event ToolboxFunction.StoppedHandler Stopped;
        event ToolboxFunction.StartedHandler ReadScan_Started;
        event ToolboxFunction.StoppedHandler ReadScan_Stopped;
        event ToolboxFunction.StatusHandler ReadScan_Status;
        event ToolboxFunction.ProgressHandler ReadScanProgress;
        event ToolboxFunction.StartedHandler DataIntegrity_Started;
        event ToolboxFunction.StoppedHandler DataIntegrity_Stopped;
        event ToolboxFunction.StatusHandler DataIntegrity_Status;
        event ToolboxFunction.ProgressHandler DataIntegrityProgress;

        bool CanEnable_ReadScan();
        bool CanEnable_DataIntegrity();
        bool IsRunning();
        bool IsRunning_ReadScan();
        bool IsRunning_DataIntegrity();
        bool IsStopped_ReadScan();
        bool IsStopped_DataIntegrity();
        bool IsComplete();
        void Update();
        void Execute();
        void Stop();
    }
}
