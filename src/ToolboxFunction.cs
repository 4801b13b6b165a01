using System.Threading;

/// <summary>
/// The events of the gui screens' functions: started, stopped, progress and status.
/// </summary>
public class ToolboxFunction
{
    public delegate void StartedHandler(object sender);
    public delegate void StoppedHandler(object sender, bool is_passing, bool is_failing, bool is_dropped);
    public delegate void ProgressHandler(int progress);
    public delegate void StatusHandler(int status, int result);
}

/// <summary>
/// The read scan and then the data-integrity scan of one drive, run on a worker thread through
/// ToolboxFunctions; only the sub-tests that can be enabled run. Events come from that thread:
/// Started when the run begins, Stopped when it ends. Sub-test 0 is the read scan, 1 the
/// data-integrity scan. T is the kind of diagnostic: each kind has its own static progress events.
/// </summary>
public abstract class ToolboxFunction_Diagnostic<T> : ToolboxFunction, Interfaces.IDiagnosticScan
{
    public static event ProgressHandler ReadScan_Progress;
    public static event ProgressHandler DataIntegrity_Progress;

    public event StartedHandler Started;
    public event StoppedHandler Stopped;
    public event StartedHandler ReadScan_Started;
    public event StoppedHandler ReadScan_Stopped;
    public event StatusHandler ReadScan_Status;
    public event ProgressHandler ReadScanProgress;
    public event StartedHandler DataIntegrity_Started;
    public event StoppedHandler DataIntegrity_Stopped;
    public event StatusHandler DataIntegrity_Status;
    public event ProgressHandler DataIntegrityProgress;

    private Drive drive_;
    private int driveIndex_;
    private bool full_;
    private Thread worker_;
    private volatile bool stop_;
    private bool complete_;
    private int current_;
    private DiagnosticStatus[] status_ = new DiagnosticStatus[2];
    private int[] progress_ = new int[2];
    private bool[] running_ = new bool[2];
    private bool[] stopped_ = new bool[2];

    /// <summary>
    /// A sub-test that cannot be enabled shows ERROR_TOOL_NOT_SUPPORTED, the others NONE.
    /// </summary>
    protected ToolboxFunction_Diagnostic(DriveManager manager, int driveIndex, bool full)
    {
        drive_ = manager.GetDrive(driveIndex);
        driveIndex_ = driveIndex;
        full_ = full;
        if (!CanEnable_ReadScan())
        {
            status_[0] = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
        }
        if (!CanEnable_DataIntegrity())
        {
            status_[1] = DiagnosticStatus.ERROR_TOOL_NOT_SUPPORTED;
        }
    }

    // The same conditions under which ToolboxFunctions runs the scans.
    public bool CanEnable_ReadScan()
    {
        return drive_ != null && drive_.Info.IsIntel && drive_.SupportedFunctions.ReadScan;
    }

    public bool CanEnable_DataIntegrity()
    {
        return drive_ != null && drive_.Info.IsIntel && !drive_.Info.IsCSMI && drive_.SupportedFunctions.FitnessTest;
    }

    public bool IsRunning() { return worker_ != null; }
    public bool IsRunning_ReadScan() { return running_[0]; }
    public bool IsRunning_DataIntegrity() { return running_[1]; }
    public bool IsStopped_ReadScan() { return stopped_[0]; }
    public bool IsStopped_DataIntegrity() { return stopped_[1]; }
    public bool IsComplete() { return complete_; }

    /// <summary>
    /// Raises the progress and status of both sub-tests again.
    /// </summary>
    public void Update()
    {
        for (int test = 0; test < 2; test++)
        {
            RaiseProgress(test, progress_[test]);
            RaiseStatus(test);
        }
    }

    /// <summary>
    /// Starts the run unless one is running.
    /// </summary>
    public void Execute()
    {
        if (worker_ != null)
        {
            return;
        }
        stop_ = false;
        complete_ = false;
        worker_ = new Thread(Run);
        worker_.IsBackground = true;
        worker_.Start();
    }

    /// <summary>
    /// Ends the running scan at its next progress report; the sub-tests not yet run end STOPPED.
    /// </summary>
    public void Stop()
    {
        stop_ = true;
    }

    private void Run()
    {
        bool passing = true;
        bool[] enabled = { CanEnable_ReadScan(), CanEnable_DataIntegrity() };
        DiagnosticStatus result;
        bool passed;

        Raise(Started);
        ToolboxFunctions.ScanProgress += ScanProgress;
        for (int test = 0; test < 2; test++)
        {
            if (enabled[test])
            {
                status_[test] = DiagnosticStatus.PENDING;
                stopped_[test] = false;
                RaiseProgress(test, 0);
                RaiseStatus(test);
            }
        }
        for (int test = 0; test < 2; test++)
        {
            if (!enabled[test])
            {
                continue;
            }
            current_ = test;
            running_[test] = true;
            status_[test] = DiagnosticStatus.RUNNING;
            Raise(test == 0 ? ReadScan_Started : DataIntegrity_Started);
            RaiseStatus(test);
            result = DiagnosticStatus.STOPPED;
            if (!stop_ && test == 0)
            {
                result = ToolboxFunctions.RunDriveReadScan(driveIndex_, full_);
            }
            else if (!stop_)
            {
                result = ToolboxFunctions.RunDriveDataIntegrityScan(driveIndex_, full_);
            }
            // A scan that Stop ended reads STOPPED, whatever error it ended with.
            if (stop_ && result != DiagnosticStatus.PASSED)
            {
                result = DiagnosticStatus.STOPPED;
            }
            passed = result == DiagnosticStatus.PASSED;
            passing &= passed;
            running_[test] = false;
            stopped_[test] = true;
            status_[test] = result;
            RaiseStatus(test);
            Raise(test == 0 ? ReadScan_Stopped : DataIntegrity_Stopped, passed, !passed && !stop_, stop_);
        }
        ToolboxFunctions.ScanProgress -= ScanProgress;
        complete_ = true;
        worker_ = null;
        Raise(Stopped, passing, !passing && !stop_, stop_);
    }

    // Scans of other diagnostics report too; only those on this run's thread are this run's.
    private void ScanProgress(object sender, int progress)
    {
        if (Thread.CurrentThread != worker_)
        {
            return;
        }
        if (stop_)
        {
            ((Drive)sender).Stop();
        }
        RaiseProgress(current_, progress);
    }

    // The sub-test's progress event of this run, then the static one of its kind.
    private void RaiseProgress(int test, int progress)
    {
        ProgressHandler handler = ReadScanProgress;
        ProgressHandler kindHandler = ReadScan_Progress;

        progress_[test] = progress;
        if (test == 1)
        {
            handler = DataIntegrityProgress;
            kindHandler = DataIntegrity_Progress;
        }
        if (handler != null)
        {
            handler(progress);
        }
        if (kindHandler != null)
        {
            kindHandler(progress);
        }
    }

    private void RaiseStatus(int test)
    {
        StatusHandler handler = test == 0 ? ReadScan_Status : DataIntegrity_Status;
        if (handler != null)
        {
            handler((int)status_[test], Result(status_[test]));
        }
    }

    private void Raise(StartedHandler handler)
    {
        if (handler != null)
        {
            handler(this);
        }
    }

    private void Raise(StoppedHandler handler, bool is_passing, bool is_failing, bool is_dropped)
    {
        if (handler != null)
        {
            handler(this, is_passing, is_failing, is_dropped);
        }
    }

    /// <summary>
    /// The result a status event carries: 0 passed, 2 not run, pending or running, 1 any other end.
    /// </summary>
    private static int Result(DiagnosticStatus status)
    {
        if (status == DiagnosticStatus.PASSED)
        {
            return 0;
        }
        if (status == DiagnosticStatus.NONE || status == DiagnosticStatus.PENDING || status == DiagnosticStatus.RUNNING)
        {
            return 2;
        }
        return 1;
    }
}

/// <summary>
/// The quick diagnostic: the scans over a sample of the drive.
/// </summary>
public class ToolboxFunction_Diagnostic_Fast : ToolboxFunction_Diagnostic<ToolboxFunction_Diagnostic_Fast>
{
    public ToolboxFunction_Diagnostic_Fast(DriveManager manager, int driveIndex) : base(manager, driveIndex, false)
    {
    }
}

/// <summary>
/// The full diagnostic: the scans over the whole drive and its free space.
/// </summary>
public class ToolboxFunction_Diagnostic_Full : ToolboxFunction_Diagnostic<ToolboxFunction_Diagnostic_Full>
{
    public ToolboxFunction_Diagnostic_Full(DriveManager manager, int driveIndex) : base(manager, driveIndex, true)
    {
    }
}
