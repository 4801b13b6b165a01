using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Timers;

/**********************************************************************************************//**
* @class    DiagnosticPanel
*
* @brief    (Abstract) Diagnostic panel.
*************************************************************************************************/
public abstract class DiagnosticPanel : MainFormPanel
{
    /** @brief  The diagnostic grid */
    protected DiagnosticGrid diagnosticGrid;
    /** @brief  The back button */
    protected System.Windows.Forms.Button btnBack;
    /** @brief  The stop button */
    protected System.Windows.Forms.Button btnStop;
    /** @brief  The scan button */
    protected System.Windows.Forms.Button btnScan;
    /** @brief  The diagnostic header */
    protected System.Windows.Forms.Label lblDiagnosticHeader;
    /** @brief  The progress bar */
    protected System.Windows.Forms.ProgressBar progressBar;
    /** @brief  The progress indicator */
    protected System.Windows.Forms.PictureBox progressIndicator;
    /** @brief  The image timer */
    protected System.Timers.Timer imageTimer;
    /** @brief  The background worker */
    protected System.ComponentModel.BackgroundWorker backgroundWorker_;
    /** @brief  The current diagnostic */
    protected DiagnosticWrapper currentDiagnostic_;

    /**********************************************************************************************//**
    * @fn  protected virtual void DiagnosticPanel.StartDiagnostic(object sender, EventArgs e)
    *
    * @brief    Start diagnostic.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    protected virtual void StartDiagnostic(object sender, EventArgs e)
    {
        // Selected index must be greater than -1 for the selected drive to be valid
        Drive thisDrive = null;
        // SelectedIndex is -1 when nothing is selected, so no scan starts and nothing on the panel
        // changes in that case.
        if (ParentForm.cbDrive.SelectedIndex > -1) {
            // Save the currently selected drive, in case the selection changes later.
            thisDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);

            // Make sure the selected drive is available. Refresh the drive list if needed.
            if (thisDrive.StillValid()) {
                // Show the progress and mark all enabled diagnostics as waiting
                progressBar.Visible = true;
                progressIndicator.Visible = true;
                // The drive list and refresh button stay locked for the whole run so the drive
                // under test cannot be swapped mid-scan; DiagnosticCompleted unlocks them again.
                ParentForm.cbDrive.Enabled = false;
                ParentForm.btnRefresh.Enabled = false;
                ParentForm.DiagnosticsRunning = true;

                // Only diagnostics that report CanRun are queued; the rest keep their status and
                // are skipped by ExecuteDiagnostic too, so both loops must use the same test.
                foreach (DiagnosticWrapper iter in Diagnostics) {
                    if (iter.CanRun()) {
                        iter.DiagnosticStatus = DiagnosticStatus.Waiting;
                    }
                }
                // The grid is repainted here because the Waiting statuses were set directly on the
                // wrapper objects, which does not redraw it.
                diagnosticGrid.Refresh();

                // Update the buttons
                UpdateButtons(true);

                // Start the diagnostic by starting the background worker
                backgroundWorker_.RunWorkerAsync(ParentForm.cbDrive.SelectedItem);
            } else {
                // Selected drive is no longer attached to the system. Trigger a refresh.
                ParentForm.RefreshDriveList(false);
            }
        }
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.AnimateImage(object sender, ElapsedEventArgs e)
    *
    * @brief    Animate image.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    protected void AnimateImage(object sender, ElapsedEventArgs e)
    {
        // Runs on a thread-pool thread from System.Timers.Timer; Invalidate only queues a repaint,
        // so the animated image redraws about once per Elapsed tick.
        progressIndicator.Invalidate();
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.StartImageTimer()
    *
    * @brief    Starts image timer.
    *************************************************************************************************/
    protected void StartImageTimer()
    {
        // The timer is created and wired once, so repeated starts do not attach AnimateImage
        // twice.
        if (imageTimer == null) {
            imageTimer = new System.Timers.Timer();
            imageTimer.Elapsed += new ElapsedEventHandler(this.AnimateImage);
            // The interval is 1000 ms, so the progress image redraws once per second.
            imageTimer.Interval = 1 * 1000; // 1 Seconds
        }

        imageTimer.Enabled = true;
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.StopImageTimer()
    *
    * @brief    Stops image timer.
    *************************************************************************************************/
    protected void StopImageTimer()
    {
        // Throws if StartImageTimer has never run, because the timer is only created there.
        imageTimer.Enabled = false;
    }

    /**********************************************************************************************//**
    * @fn  private void DiagnosticPanel.InitializeComponent()
    *
    * @brief    Initializes the component.
    *************************************************************************************************/
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // lblDiagnosticHeader
        // 
        this.lblDiagnosticHeader = new StyledLabel(String.Empty);
        this.lblDiagnosticHeader.Location = new System.Drawing.Point(15, 26);
        this.Controls.Add(this.lblDiagnosticHeader);
        // 
        // diagnosticGrid
        // 
        this.diagnosticGrid = new DiagnosticGrid();
        this.diagnosticGrid.Location = new System.Drawing.Point(18, 48);
        this.Controls.Add(this.diagnosticGrid);

        // 
        // Register Drive changed => to update the buttons, close Toolbox => to stop the diagnostic
        // 
        ParentForm.cbDrive.SelectedIndexChanged += new EventHandler(UpdateButtons);
        ParentForm.ToolboxClose += new EventHandler(StopDiagnostic);
        // 
        // progress indicator
        // 
        this.progressIndicator = new PictureBox();
        this.progressIndicator.Size = new System.Drawing.Size(30, 30);
        this.progressIndicator.Location = new System.Drawing.Point(18, this.diagnosticGrid.Bottom + 8);
        this.progressIndicator.Image = ApplicationResources.ProgressFiller;
        this.progressIndicator.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
        this.progressIndicator.Visible = false;
        this.Controls.Add(this.progressIndicator);

        // Back Button
        this.btnBack = new StyledButton210(ApplicationResources.btnBack_MainMenu);
        this.btnBack.Location = new System.Drawing.Point(585, 270);
        this.btnBack.Size = new System.Drawing.Size(125, 25);
        this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.btnBack.Click += new EventHandler(DisplayMainPanel);
        this.Controls.Add(this.btnBack);

        // Stop Button
        this.btnStop = new StyledButton50(ApplicationResources.btnStop_Text);
        this.btnStop.Location = new System.Drawing.Point(475, 270);
        this.btnStop.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.btnStop.Click += new EventHandler(StopDiagnostic);
        this.Controls.Add(this.btnStop);

        // Scan Button
        this.btnScan = new StyledButton50(ApplicationResources.btnScan_Text);
        this.btnScan.Location = new System.Drawing.Point(530, 270);
        this.btnScan.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.btnScan.Click += new EventHandler(StartDiagnostic);
        this.Controls.Add(this.btnScan);

        // Progress Bar
        this.progressBar = new StyledProgressBar();
        this.progressBar.Location = new System.Drawing.Point(54, 270);
        this.progressBar.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
        this.progressBar.MinimumSize = new System.Drawing.Size(410, 25);
        this.progressBar.Visible = false;
        this.Controls.Add(this.progressBar);
        
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /**********************************************************************************************//**
    * @fn  private void DiagnosticPanel.StopDiagnostic(object sender, EventArgs e)
    *
    * @brief    Stop diagnostic.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    private void StopDiagnostic(object sender, EventArgs e)
    {
        // Null until a scan or UpdateButtons has set it, so Stop is a no-op before then; this
        // handler also runs when the toolbox closes.
        if (currentDiagnostic_ != null) {
            currentDiagnostic_.DiagnosticStatus = DiagnosticStatus.Stopping;

            // if the drive is active cancel the test
            if (currentDiagnostic_.MyDrive != null) {
                // Stopping the drive makes the running Execute return; ExecuteDiagnostic then sees
                // the Stopping status and marks every remaining diagnostic as Stopping.
                currentDiagnostic_.MyDrive.Stop();
            }

            // Update the grid
            diagnosticGrid.Refresh();
        }
    }

    /**********************************************************************************************//**
    * @fn  private void DiagnosticPanel.UpdateDiagnosticStatus(object sender, ProgressChangedEventArgs e)
    *
    * @brief    Updates the diagnostic status.
    *
    * @param    sender  Source of the event.
    * @param    e       Progress changed event information.
    *************************************************************************************************/
    private void UpdateDiagnosticStatus(object sender, ProgressChangedEventArgs e)
    {
        // Raised on the UI thread by ReportProgress, so the grid is only ever repainted from here
        // and never from the worker thread.
        diagnosticGrid.Refresh();
    }

    /**********************************************************************************************//**
    * @fn  private void DiagnosticPanel.DiagnosticCompleted(object sender, RunWorkerCompletedEventArgs e)
    *
    * @brief    Executed when the diagnostic is completed event fires.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    private void DiagnosticCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Runs on the UI thread after the worker ends, whether it finished, was stopped or threw,
        // so the drive list and refresh button are always released again.
        progressBar.Visible = false;
        progressIndicator.Visible = false;
        progressBar.Value = 0;
        UpdateButtons(false);
        ParentForm.cbDrive.Enabled = true;
        ParentForm.btnRefresh.Enabled = true;
        ParentForm.DiagnosticsRunning = false;
    }

    /**********************************************************************************************//**
    * @fn  private void DiagnosticPanel.ExecuteDiagnostic(object sender, DoWorkEventArgs e)
    *
    * @brief    Executes the diagnostic do work action
    *
    * @param    sender  Source of the event.
    * @param    e       Do work event information.
    *************************************************************************************************/
    private void ExecuteDiagnostic(object sender, DoWorkEventArgs e)
    {
        // Get the sender
        BackgroundWorker worker = sender as BackgroundWorker;

        // Once set, the remaining runnable diagnostics are marked Stopping without being executed.
        bool stopped = false;

        // Execute the diagnostic
        foreach (DiagnosticWrapper d in Diagnostics) {
            if (d.CanRun()) {
                if (!stopped) {
                    // A fresh handler per diagnostic lets the same instance be detached after
                    // Execute, so a later run does not add a second progress subscriber.
                    Drive.ProgressUpdateHandler progressHandler = new Drive.ProgressUpdateHandler(UpdateProgressBar);
                    d.MyDrive.UpdateProgress += progressHandler;

                    // Mark the current diagnostic.
                    currentDiagnostic_ = d;

                    // Mark the diagnostic as in-progrss
                    d.DiagnosticStatus = DiagnosticStatus.InProgress;
                    worker.ReportProgress(0);
                    UpdateProgressBar(this, 0);

                    // Execute the diagnostic
                    d.Execute();

                    // Update the status
                    // The diagnostics are not updated during execution
                    // because this cause problems with data being shown on the wrong line.
                    worker.ReportProgress(0);

                    // A stopped diagnostic stops the remaining ones too
                    if (d.DiagnosticStatus == DiagnosticStatus.Stopping) {
                        // The drive handler is still removed below before the loop moves on.
                        stopped = true;
                    }

                    d.MyDrive.UpdateProgress -= progressHandler;
                } else {
                    d.DiagnosticStatus = DiagnosticStatus.Stopping;
                }
            }
        }
    }

    /**********************************************************************************************//**
    * @fn  private bool DiagnosticPanel.CanRun()
    *
    * @brief    Gets a value indicating whether this object can run
    *
    * @return   true if it can run, false if it cannot.
    *************************************************************************************************/
    private bool CanRun()
    {
        // True when at least one diagnostic in the grid can run; false for an empty grid.
        bool bRet = false;
        foreach (DiagnosticWrapper d in Diagnostics) {
            if (d.CanRun()) {
                bRet = true;
            }
        }

        return bRet;
    }

    protected IList<DiagnosticWrapper> Diagnostics
    {
        get
        {
            return diagnosticGrid.Diagnostics;
        }
    }

    protected bool IsVistaOrLater
    {
        get
        {
            // Windows NT major version 6 or higher, for example 6.1 is true and 5.1 is false.
            return (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6);
        }
    }

    /**********************************************************************************************//**
    * @fn  protected override void DiagnosticPanel.OnPaint(PaintEventArgs e)
    *
    * @brief    Executes the 'paint' action.
    *
    * @param    e    Paint event information.
    *************************************************************************************************/
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Lines around the grid
        e.Graphics.DrawRectangle(Pens.LightGray, diagnosticGrid.Left - 1, diagnosticGrid.Top,
                                 diagnosticGrid.Width + 1, diagnosticGrid.Height);
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.UpdateButtons(object sender, EventArgs e)
    *
    * @brief    Updates the buttons
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    protected void UpdateButtons(object sender, EventArgs e)
    {
        // Determine if we should adjust the layout based on the 
        // currently selected item...
        DriveDescription info = null;
        // Unsupported drives send the user back to the main menu, but only from the diagnostic or
        // tools panels, so the main menu does not redisplay itself.
        if (ParentForm.cbDrive.SelectedIndex > -1) {
            info = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex).Info;
            if (!info.IsConnectable || !info.IsIntel) {
                // The drive isn't supported, go back to the main menu.
                // Except if we're already on the main menu
                if (ParentForm.pnlFullDiagnostic.Visible || ParentForm.pnlFastDiagnostic.Visible ||
                    ParentForm.pnlTools.Visible) {
                    DisplayMainPanel();
                }
            }
        }

        foreach (DiagnosticWrapper d in Diagnostics) {
            // This overwrites the diagnostic that Stop acts on, so after a drive change Stop
            // points at the last row in the grid.
            currentDiagnostic_ = d;
            d.DiagnosticStatus = DiagnosticStatus.NotExecuted;
            // Every row is reset to NotExecuted and bound to the newly selected drive, or to null
            // when nothing is selected.
            d.DiagnosticAction = ApplicationResources.DiagnosticAction_Fail_Intel;

            if (ParentForm.cbDrive.SelectedIndex > -1) {
                d.MyDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            } else {
                d.MyDrive = null;
            }
        }

        diagnosticGrid.Refresh();
        // Button states are recomputed with no scan in progress, which also hides the progress bar
        // and indicator.
        UpdateButtons(false);
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.UpdateButtons(bool inProgress)
    *
    * @brief    Updates the buttons
    *
    * @param    inProgress  true if still in progress.
    *************************************************************************************************/
    protected void UpdateButtons(bool inProgress)
    {
        // Scan and Stop are only offered for a selected Intel drive with at least one runnable
        // diagnostic; in every other case only Back is enabled.
        if (ParentForm.cbDrive.SelectedIndex > -1) {
            if (ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex).Info.IsIntel) {
                if (CanRun()) {
                    btnScan.Enabled = !inProgress;
                    btnStop.Enabled = inProgress;
                    btnBack.Enabled = !inProgress;
                } else {
                    btnStop.Enabled = false;
                    btnScan.Enabled = false;
                    btnBack.Enabled = true;
                }
            } else {
                btnStop.Enabled = false;
                btnScan.Enabled = false;
                btnBack.Enabled = true;
            }
        } else {
            btnStop.Enabled = false;
            btnScan.Enabled = false;
            btnBack.Enabled = true;
        }

        // This also writes DiagnosticsRunning and progress visibility, so calling it with false
        // ends the running state shown on the form.
        ParentForm.DiagnosticsRunning = inProgress;
        progressBar.Visible = inProgress;
        progressIndicator.Visible = inProgress;
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.Closing(object sender, EventArgs e)
    *
    * @brief    Executes the 'closing' action.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    protected void Closing(object sender, EventArgs e)
    {
        // We're closing suddenly, stop the current diagnostic.
        currentDiagnostic_.DiagnosticStatus = DiagnosticStatus.Timeout;
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.DiagnosticTooltip(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    *
    * @brief    Diagnostic tooltip
    *
    * @param    sender  Source of the event.
    * @param    e       Data grid view cell tool tip text needed event information.
    *************************************************************************************************/
    protected void DiagnosticTooltip(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    {
        // RowIndex -1 is the header row, and columns 0 to 2 map to the diagnostic, status and
        // action tooltips.
        if (e.RowIndex == -1) { // header
            switch (e.ColumnIndex) {
                case 0:
                    e.ToolTipText = ApplicationResources.gridDiagnostic_Diagnostic_Tooltip;
                    break;

                case 1:
                    e.ToolTipText = ApplicationResources.gridDiagnostic_Status_Tooltip;
                    break;

                case 2:
                    e.ToolTipText = ApplicationResources.gridDiagnostic_Action_Tooltip;
                    break;
            }
        } else {
            // row
            if (e.ColumnIndex == 0) { // diagnostic
                // The bounds check keeps a grid row without a matching diagnostic from indexing
                // past the list.
                if (e.RowIndex >= 0 && e.RowIndex < Diagnostics.Count) {
                    e.ToolTipText = Diagnostics[e.RowIndex].Tooltip;
                }
            }
        }
    }

    /**********************************************************************************************//**
    * @fn  protected void DiagnosticPanel.UpdateProgressBar(object sender, int ProgressValue)
    *
    * @brief    Updates the progress bar described by ProgressValue
    *
    * @param    sender          Source of the event.
    * @param    ProgressValue   The progress value.
    *************************************************************************************************/
    protected void UpdateProgressBar(object sender, int ProgressValue) 
    {
        // Reported on the scan's thread; the bar is set on the UI thread.
        if (InvokeRequired) {
            BeginInvoke(new Drive.ProgressUpdateHandler(UpdateProgressBar), sender, ProgressValue);
            return;
        }
        // Clamps to 0..100 because ProgressBar.Value throws outside Minimum..Maximum; for example
        // 130 shows as 100 and -5 as 0.
        if (ProgressValue > 100) {
            progressBar.Value = 100;
        } else {
            if (ProgressValue < 0) {
                progressBar.Value = 0;
            } else {
                progressBar.Value = ProgressValue;
            }
        }

    }

    /**********************************************************************************************//**
    * @fn  public DiagnosticPanel(Form form)
    *
    * @brief    Form used to display
    *
    * @param    form    The form.
    *************************************************************************************************/
    public DiagnosticPanel(Form form)
    {
        bool fSuccess = false;
        try
        {
            this.Parent = form;
            // Parent is set first because InitializeComponent reaches ParentForm to hook the drive
            // combo box and the close event.
            InitializeComponent();

            ToolTip toolTip = new ToolTip();
            toolTip.AutoPopDelay = 5000; // 5 seconds
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.SetToolTip(this.btnScan, ApplicationResources.btnScan_Tooltip);
            toolTip.SetToolTip(this.btnStop, ApplicationResources.btnStop_Tooltip);

            // Initialize the background worker
            backgroundWorker_ = new System.ComponentModel.BackgroundWorker();
            // Without this, ReportProgress throws and the grid never refreshes during a run.
            backgroundWorker_.WorkerReportsProgress = true; // we want to procide progress
            backgroundWorker_.DoWork += new DoWorkEventHandler(ExecuteDiagnostic);
            backgroundWorker_.ProgressChanged += new ProgressChangedEventHandler(UpdateDiagnosticStatus);
            backgroundWorker_.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DiagnosticCompleted);

            // Initialize the diagnostics grid
            diagnosticGrid.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(DiagnosticTooltip);

            // Disable panel controls until a drive is selected
            UpdateButtons(false);
            fSuccess = true;
        }
        finally
        {
            // If any step threw, the half-built panel is disposed before the exception leaves the
            // constructor.
            if (!fSuccess)
            {
                Dispose();
            }
        }
    }
}
