/*
 * Shows a grid of tools (Trimmer, SystemConfigurations, SecureErase) and runs the selected one
 * against the drive chosen in the parent form's drive combo box. StartDiagnostic checks the drive,
 * asks for confirmation before a trim or secure erase, locks the UI and starts backgroundWorker_.
 * ExecuteDiagnostic then runs the tool on the worker thread and routes drive progress to
 * UpdateProgressBar, while each ReportProgress call repaints the grid. DiagnosticCompleted
 * restores the UI afterwards. A change of drive resets every tool to Ready and binds the new drive
 * to it, and currentDiagnostic_ is the shared record that stop, completion and close handlers act
 * on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Timers;
using IntelSSDToolbox;

public class ToolsPanel : MainFormPanel
{
    /// <summary>
    /// Rows are bound to ToolsWrapper items, and SelectedRows[0] is the tool that every handler
    /// acts on.
    /// </summary>
    protected ToolsGrid diagnosticGrid;
    protected Button btnBack;
    protected Button btnStop;
    protected Button btnScan;
    protected Label lblDiagnosticHeader;
    protected ProgressBar progressBar;
    protected PictureBox progressIndicator;
    /// <summary>
    /// Stays null until StartImageTimer first runs, and then ticks once a second to repaint
    /// progressIndicator.
    /// </summary>
    protected System.Timers.Timer imageTimer;
    /// <summary>
    /// The same SystemConfigurations instance that is added to the grid, kept so configuration
    /// status updates can be passed to it.
    /// </summary>
    protected SystemConfigurations SystemConfigurator;
    protected Label lblUsage;
    protected StyledButton btnSchedule;
    protected BackgroundWorker backgroundWorker_;
    /// <summary>
    /// Set to the running tool by ExecuteDiagnostic, but UpdateTools also overwrites it in its
    /// loop, leaving it on the last tool in the grid. StopDiagnostic, DiagnosticCompleted and
    /// Closing read it.
    /// </summary>
    protected ToolsWrapper currentDiagnostic_;

    /// <summary>
    /// Builds the child controls at fixed positions and subscribes to the parent form's
    /// drive-change, close and configuration-status events. The grid is created first because the
    /// positions of progressIndicator and lblUsage are computed from its Bottom and Height.
    /// </summary>
    private void InitializeComponent()
    {
        lblDiagnosticHeader = new StyledLabel(string.Empty);
        lblDiagnosticHeader.Location = new Point(15, 26);
        this.Controls.Add(lblDiagnosticHeader);

        diagnosticGrid = new ToolsGrid();
        diagnosticGrid.Location = new Point(18, 48);
        diagnosticGrid.CellDoubleClick += CellDoubleClicked;
        this.Controls.Add(diagnosticGrid);

        ParentForm.cbDrive.SelectedIndexChanged += SelectedDrive_Changed;
        ParentForm.ToolboxClose += StopDiagnostic;
        ParentForm.UpdateConfigurationStatus += ConfigurationStatusUpdateHandler;

        // Progress indicator
        progressIndicator = new PictureBox();
        progressIndicator.Size = new Size(30, 30);
        progressIndicator.Location = new Point(18, diagnosticGrid.Bottom + 8);
        progressIndicator.Image = ApplicationResources.ProgressFiller;
        progressIndicator.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        progressIndicator.Visible = false;
        this.Controls.Add(progressIndicator);
 
        // Back button
        btnBack = new StyledButton210(ApplicationResources.btnBack_MainMenu);
        btnBack.Location = new Point(585, 270);
        btnBack.Size = new Size(125, 25);
        btnBack.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        btnBack.Click += DisplayMainPanel;
        this.Controls.Add(btnBack);

        // Stop button
        btnStop = new StyledButton50(ApplicationResources.btnStopTool_Text);
        btnStop.Location = new Point(475, 270);
        btnStop.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        btnStop.Click += StopDiagnostic;
        this.Controls.Add(btnStop);

        // Scan button
        btnScan = new StyledButton50(ApplicationResources.btnRun_Text);
        btnScan.Location = new Point(530, 270);
        btnScan.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        btnScan.Click += StartDiagnostic;
        this.Controls.Add(btnScan);

        // Schedule button
        btnSchedule = new StyledButton80(ApplicationResources.btnSchedule_Text);
        btnSchedule.Location = new Point(390, 270);
        btnSchedule.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        btnSchedule.Click += btnSchedule_Click;
        this.Controls.Add(btnSchedule);

        // Diagnostic progress bar
        progressBar = new StyledProgressBar();
        progressBar.Location = new Point(54, 270);
        progressBar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        progressBar.Visible = false;
        this.Controls.Add(progressBar);

        // Initialize label displaying usage hints
        lblUsage = new StyledLabel(ApplicationResources.ToolsPanel_Text_Usage);
        lblUsage.Location = new Point(diagnosticGrid.Location.X, diagnosticGrid.Location.Y + diagnosticGrid.Height + 15);
        lblUsage.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.Controls.Add(lblUsage);

        // Selection change event
        diagnosticGrid.SelectionChanged += SelectedTool_Changed;

        // Reset the selection when the panel is shown
        this.VisibleChanged += panelVisibleChanged;
    }

    /// <summary>
    /// Also runs when the toolbox closes. The status is set before the drive is told to stop so the
    /// grid shows Stopped at once. The worker keeps running until Execute returns, and
    /// DiagnosticCompleted then restores the UI.
    /// </summary>
    private void StopDiagnostic(Object sender, EventArgs e)
    {
        // Mark the diag as stopped so that the grid reflects what is going on with the diag
        if (currentDiagnostic_ != null)
        {
            currentDiagnostic_.DiagnosticStatus = DiagnosticStatus.Stopped;
            // MyDrive is null when no drive is selected in the combo box, because
            // SelectedTool_Changed and UpdateTools assign null in that case.
            if (currentDiagnostic_.MyDrive != null)
            {
                currentDiagnostic_.MyDrive.Stop();
            }

            // Show stopped status
            diagnosticGrid.Refresh();
        }
    }

    /// <summary>
    /// Runs on the UI thread. The percentage is ignored, because each ReportProgress(0) from the
    /// worker only asks for a repaint so the status column shows the status the worker just set.
    /// </summary>
    private void UpdateDiagnosticStatus(Object sender, ProgressChangedEventArgs e)
    {
        diagnosticGrid.Refresh();
    }

    private void DiagnosticCompleted(Object sender, RunWorkerCompletedEventArgs e)
    {
        // Undoes each UI change that StartDiagnostic made before starting the worker: hidden
        // progress controls, the running image timer, and the disabled combo box, refresh button,
        // grid and buttons.
        lblUsage.Visible = true;
        progressBar.Visible = false;
        progressIndicator.Visible = false;
        progressBar.Value = 0;

        StopImageTimer();

        UpdateButtons(false);
        ParentForm.cbDrive.Enabled = true;
        ParentForm.btnRefresh.Enabled = true;
        ParentForm.DiagnosticsRunning = false;

        diagnosticGrid.Enabled = true;

        // rescan the drives if the secure erase diag is complete.
        if ((currentDiagnostic_ != null) && (currentDiagnostic_.Name == ApplicationResources.Diagnostic_SecureErase_Name) && (currentDiagnostic_.DiagnosticStatus == DiagnosticStatus.Finished))
        {
            // Only a secure erase whose final status is Finished leads to a rescan. A stopped or
            // declined erase leaves the drive list unchanged.
            ParentForm.cbDrive.RefreshCurrentDrives();
        }
    }

    /// <summary>
    /// DoWork handler that runs on the worker thread. e.Argument is cbDrive.SelectedItem from
    /// StartDiagnostic, and the cast requires it to be a boxed int, which is then used as an index
    /// into Manager.
    /// </summary>
    private void ExecuteDiagnostic(Object sender, DoWorkEventArgs e)
    {
        ToolsWrapper diag = null;
        BackgroundWorker bgw = null;
        Drive.ProgressUpdateHandler progressHandler = null;
        DriveDescription driveDescr = null;
        Form prompt = null;

        // With no selected row nothing runs, and RunWorkerCompleted fires straight away.
        if (diagnosticGrid.SelectedRows.Count > 0)
        {
            diag = (ToolsWrapper)diagnosticGrid.SelectedRows[0].DataBoundItem;
            progressHandler = new Drive.ProgressUpdateHandler(UpdateProgressBar);

            // The handler is removed again after the tool finishes, so handlers do not pile up on
            // the same drive across runs.
            diag.MyDrive.UpdateProgress += progressHandler;
            bgw = sender as BackgroundWorker;
            driveDescr = ParentForm.Manager.GetDrive((int)e.Argument).Info;

            // Recorded so that StopDiagnostic and DiagnosticCompleted act on the tool that is
            // actually running.
            currentDiagnostic_ = diag;
            // This call is made from the worker thread, so it reaches the progress bar through
            // BeginInvoke.
            UpdateProgressBar(this, 0);
            diag.DiagnosticStatus = DiagnosticStatus.Executing;
            bgw.ReportProgress(0);

            // The trim runs once without confirmation. If it sets the status to
            // TrimRaidPromptNeeded, the user is asked, and OK runs it again with Execute(true).
            if (diag.Name == ApplicationResources.Diagnostic_Trimmer_Name)
            {
                bgw.ReportProgress(0);
                diag.Execute(false);
                bgw.ReportProgress(0);
                if (currentDiagnostic_.DiagnosticStatus == DiagnosticStatus.TrimRaidPromptNeeded)
                {
                    DialogResult result;
                    // The prompt text shows the drive letter and model number taken from
                    // driveDescr.
                    using (prompt = new PromptForm(ApplicationResources.TrimRAIDPrompt_Text_Above_DriveLetter + driveDescr.Letter +
                                                   ApplicationResources.TrimRAIDPrompt_Text_Above_Model + driveDescr.ModelNumber,
                                                   ApplicationResources.TrimRAIDPrompt_Text_Inside,
                                                   ApplicationResources.TrimRAIDPrompt_Text_Below,
                                                   ApplicationResources.TrimRAIDPrompt_Text_Yes,
                                                   ApplicationResources.TrimRAIDPrompt_Text_No))
                    {
                        result = prompt.ShowDialog(ParentForm);
                        ParentForm.Refresh();
                    }
                    if (result == DialogResult.OK)
                    {
                        currentDiagnostic_.Execute(true);
                    }
                    else
                    {
                        // When the user declines, the tool is not run a second time and only the
                        // status records the refusal.
                        currentDiagnostic_.DiagnosticStatus = DiagnosticStatus.TrimAbortedByUser;
                    }
                }
            }
            else
            {
                diag.Execute(false);
            }
            // A last repaint, so the grid shows the tool's final status before completion restores
            // the controls.
            bgw.ReportProgress(0);
            diag.MyDrive.UpdateProgress -= progressHandler;
        }
    }

    /// <summary>
    /// The button is visible only while the Trimmer row is selected (see SelectedTool_Changed).
    /// </summary>
    protected void btnSchedule_Click(Object sender, EventArgs e)
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.TrimSchedulerPanel);
    }

    /// <summary>
    /// UpdateTools runs first because it ends with UpdateButtons(false), which enables Scan and
    /// Schedule. SelectedTool_Changed then disables them again if the selected tool cannot run.
    /// </summary>
    protected void SelectedDrive_Changed(Object sender, EventArgs e)
    {
        DriveDescription driveInfo = null;
        Drive drive = null;

        // select the index of the drive and store the DrivesDescription object of the selected drive
        if (ParentForm.cbDrive.SelectedIndex > -1)
        {
            drive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            driveInfo = drive.Info;

            // If either flag is false, the user is sent back to the main panel, but only while
            // this panel is showing.
            if ((driveInfo.IsConnectable == false) || (driveInfo.IsIntel == false))
            {
                if (ParentForm.pnlTools.Visible == true)
                {
                    DisplayMainPanel();
                }
            }

            // put a security-frozen ATA drive without partitions into standby
            if (ParentForm.pnlTools.Visible && !driveInfo.HasPartition && driveInfo.IsConnectable && (driveInfo.CommandSet == "ATA") && driveInfo.IsSecurityFrozen)
            {
                // This happens only while the tools panel is visible. panelVisibleChanged repeats
                // the same check when the panel is shown, so either event can put the drive into
                // standby.
                drive.StandbyImmediate();
            }
        }

        UpdateTools();
        SelectedTool_Changed(sender, e);
    }

    /// <summary>
    /// Scan stays visible whenever a row is selected, and CanRun only decides whether it is
    /// enabled. The progress bar starts at x 54: a width of 330 ends at 384, before Schedule at
    /// 390, while a width of 470 ends at 524, before Scan at 530, with Stop hidden.
    /// </summary>
    protected void SelectedTool_Changed(Object sender, EventArgs e)
    {
        ToolsWrapper diag = null;

        if (diagnosticGrid.SelectedRows.Count > 0)
        {
            diag = diagnosticGrid.SelectedRows[0].DataBoundItem as ToolsWrapper;

            if (diag.CanRun())
            {
                btnScan.Visible = true;
                btnScan.Enabled = true;
                btnSchedule.Enabled = true;
            }
            else
            {
                btnScan.Visible = true;
                btnScan.Enabled = false;
                btnSchedule.Enabled = false;
            }

            // assign the selected Drive to the diag
            if (ParentForm.cbDrive.SelectedIndex > -1)
            {
                diag.MyDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            }
            else
            {
                diag.MyDrive = null;
            }

            if (diag.Name == ApplicationResources.Diagnostic_Trimmer_Name)
            {
                btnSchedule.Visible = true;
                btnStop.Visible = true;
                progressBar.Width = 330;
            }
            else
            {
                btnSchedule.Visible = false;
                btnStop.Visible = false;
                progressBar.Width = 470;
            }
        }
        else if (diagnosticGrid.SelectedRows.Count == 0)
        {
            // panelVisibleChanged deselects every row when the panel is shown, which leads to this
            // state with no action buttons.
            btnScan.Visible = false;
            btnStop.Visible = false;
            btnSchedule.Visible = false;
        }

        diagnosticGrid.Refresh();
    }
	
    /// <summary>
    /// If the drive cannot be used, the user leaves any of the four diagnostic panels for the main
    /// panel. Every tool is then reset to Ready with the current drive, or null when none is
    /// selected.
    /// </summary>
    protected void UpdateTools()
    {
        DriveDescription driveInfo = null;

        if (ParentForm.cbDrive.SelectedIndex > -1)
        {
            driveInfo = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex).Info;

            if ((driveInfo.IsConnectable == false) || (driveInfo.IsIntel == false))
            {
                if (ParentForm.pnlFullDiagnostic.Visible || ParentForm.pnlFastDiagnostic.Visible || ParentForm.pnlTools.Visible || ParentForm.pnlSystemConfigurations.Visible)
                {
                    DisplayMainPanel();
                }
            }
        }

        foreach (ToolsWrapper diag in Diagnostics)
        {
            currentDiagnostic_ = diag;
            diag.DiagnosticStatus = DiagnosticStatus.Ready;

            if (ParentForm.cbDrive.SelectedIndex > -1)
            {
                diag.MyDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            }
            else
            {
                diag.MyDrive = null;
            }
        }

        diagnosticGrid.Refresh();
        // This enables Scan, Back and Schedule whatever the selection is. Callers that care about
        // CanRun must adjust the buttons afterwards.
        UpdateButtons(false);
    }

    /// <summary>
    /// True leaves only Stop enabled; false enables everything except Stop. Visibility is not
    /// changed.
    /// </summary>
    protected void UpdateButtons(bool inProgress)
    {
        btnScan.Enabled = !inProgress;
        btnStop.Enabled = inProgress;
        btnBack.Enabled = !inProgress;
        btnSchedule.Enabled = !inProgress;
    }

    /// <summary>
    /// Reached from the Scan button and from a double-click. The System Configurations tool does
    /// not run here but opens its own panel. Any other tool runs only if the drive still checks as
    /// valid; otherwise the drive list is refreshed instead.
    /// </summary>
    protected virtual void StartDiagnostic(Object sender, EventArgs e)
    {
        Form prompt = null;
        Drive drive = null;
        ToolsWrapper diag = null;
        ToolsWrapper tool = null;

        if (ParentForm.cbDrive.SelectedIndex > -1)
        {
            tool = (ToolsWrapper)diagnosticGrid.SelectedRows[0].DataBoundItem;

            if (tool.Name == ApplicationResources.Diagnostic_SystemConfigurations_Name)
            {
                ParentForm.DisplayPanel(MainForm.MainFormPanels.SystemConfigurationsPanel);
            }
            else
            {
                drive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
                if (drive.StillValid())
                {
                    if (diagnosticGrid.SelectedRows.Count > 0)
                    {
                        diag = (ToolsWrapper)diagnosticGrid.SelectedRows[0].DataBoundItem;

                        // only trimmer will ask if the user wants to schedule
                        if (diag.Name == ApplicationResources.Diagnostic_Trimmer_Name)
                        {
                            DialogResult result;
                            using (prompt = new PromptForm(ApplicationResources.TrimPrompt_Text_Above,
                                                           ApplicationResources.TrimPrompt_Text_Inside,
                                                           ApplicationResources.TrimPrompt_Text_Below,
                                                           ApplicationResources.btnRun_Text,
                                                           ApplicationResources.TrimPrompt_Text_NoSchedule))
                            {
                                result = prompt.ShowDialog(ParentForm);
                                ParentForm.Refresh();
                            }
                            // Any result other than OK, including closing the dialog, records the
                            // abort in the grid and returns before anything is locked or started.
                            if (result != DialogResult.OK)
                            {
                                diag.DiagnosticStatus = DiagnosticStatus.TrimAbortedByUser;
                                diagnosticGrid.Refresh();
                                return;
                            }
                        }
                        else if (diag.Name == ApplicationResources.Diagnostic_SecureErase_Name)
                        {
                            DialogResult result;
                            // This reuses the trim prompt's second button text.
                            using (prompt = new PromptForm(ApplicationResources.SecureErasePrompt_Text_Above,
                                                           ApplicationResources.SecureErasePrompt_Text_Inside,
                                                           ApplicationResources.SecureErasePrompt_Text_Below,
                                                           ApplicationResources.btnRun_Text,
                                                           ApplicationResources.TrimPrompt_Text_NoSchedule))
                            {
                                result = prompt.ShowDialog(ParentForm);
                                ParentForm.Refresh();
                            }
                            if (result != DialogResult.OK)
                            {
                                diag.DiagnosticStatus = DiagnosticStatus.SecureEraseAbortedByUser;
                                diagnosticGrid.Refresh();
                                return;
                            }
                        }

                        // DiagnosticCompleted reverses each step from here to RunWorkerAsync.
                        StartImageTimer();
                        lblUsage.Visible = false;
                        progressBar.Visible = true;
                        progressIndicator.Visible = true;

                        ParentForm.cbDrive.Enabled = false;
                        ParentForm.btnRefresh.Enabled = false;

                        btnSchedule.Enabled = false;

                        ParentForm.DiagnosticsRunning = true;

                        // Starting is shown until ExecuteDiagnostic sets Executing on the worker
                        // thread.
                        diag.DiagnosticStatus = DiagnosticStatus.Starting;
                        diagnosticGrid.Refresh();

                        // ExecuteDiagnostic reads the selected row when it begins, so the grid is
                        // disabled first to keep the selection fixed.
                        diagnosticGrid.Enabled = false;
                        UpdateButtons(true);
                        backgroundWorker_.RunWorkerAsync(ParentForm.cbDrive.SelectedItem);
                    }
                }
                else
                {
                    ParentForm.RefreshDriveList(false);
                }
            }
        }
    }

    /// <summary>
    /// Raised by a System.Timers.Timer every 1000 ms, so each tick forces the picture box to
    /// repaint.
    /// </summary>
    protected void AnimateImage(Object sender, ElapsedEventArgs e)
    {
        progressIndicator.Invalidate();
    }

    /// <summary>
    /// The timer is created and subscribed once, so later starts only re-enable it and do not add a
    /// second Elapsed handler.
    /// </summary>
    protected void StartImageTimer()
    {
        if (imageTimer == null)
        {
            imageTimer = new System.Timers.Timer();

            imageTimer.Elapsed += new ElapsedEventHandler(AnimateImage);
            imageTimer.Interval = 1000;
        }

        imageTimer.Enabled = true;
    }

    /// <summary>
    /// imageTimer is null until StartImageTimer has run. DiagnosticCompleted only follows
    /// StartDiagnostic, which calls StartImageTimer before starting the worker.
    /// </summary>
    protected void StopImageTimer()
    {
        imageTimer.Enabled = false;
    }

    /// <summary>
    /// This expects currentDiagnostic_ to be non-null.
    /// </summary>
    protected void Closing(Object sender, EventArgs e)
    {
        currentDiagnostic_.DiagnosticStatus = DiagnosticStatus.AbortedByUser;
    }

    protected IList<ToolsWrapper> Diagnostics
    {
        get { return diagnosticGrid.Diagnostics; }
    }

    /// <summary>
    /// RowIndex -1 is the header row, where columns 0 to 3 get fixed texts. For data rows only
    /// column 0 shows a tip: hovering row 2, column 0 shows Diagnostics[2].Tooltip, while row 2,
    /// column 1 shows none.
    /// </summary>
    protected void DiagnosticTooltip(Object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    {
        // Column tooltips
        if (e.RowIndex == -1)
        {
            switch (e.ColumnIndex)
            {
                case 0: e.ToolTipText = ApplicationResources.ToolsPanel_Tooltip_Tool; break;
                case 1: e.ToolTipText = ApplicationResources.ToolsPanel_Tooltip_Description; break;
                case 2: e.ToolTipText = ApplicationResources.ToolsPanel_Tooltip_Status; break;
                case 3: e.ToolTipText = ApplicationResources.ToolsPanel_Tooltip_Action; break;
            }
        }
        // Tool tooltips
        else if ((e.ColumnIndex == 0) && ((e.RowIndex >= 0) && (e.RowIndex < Diagnostics.Count)))
        {
            e.ToolTipText = Diagnostics[e.RowIndex].Tooltip;
        }
    }

    protected bool IsVistaOrLater
    {
        // For example, version 6.1 on Win32NT gives true and 5.1 gives false.
        get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // For a grid at (18, 48) the rectangle starts at x 17, one pixel left of the grid, and is
        // one pixel wider so that it frames the grid's edges.
        e.Graphics.DrawRectangle(Pens.LightGray, diagnosticGrid.Left - 1, diagnosticGrid.Top, diagnosticGrid.Width + 1, diagnosticGrid.Height);
    }

    protected void UpdateProgressBar(Object sender, int ProgressValue)
    {
        // Reported on the tool's thread; the bar is set on the UI thread.
        if (InvokeRequired)
        {
            BeginInvoke(new Drive.ProgressUpdateHandler(UpdateProgressBar), sender, ProgressValue);
            return;
        }
        // Out-of-range values are clamped to 0..100: 130 shows as 100 and -4 as 0.
        if (ProgressValue > 100)
        {
            progressBar.Value = 100;

        }
        else if (ProgressValue < 0)
        {
            progressBar.Value = 0;

        }
        else
        {
            progressBar.Value = ProgressValue;
        }
    }

    protected void panelVisibleChanged(Object sender, EventArgs e)
    {
        Drive drive = null;

        // The handler also fires when the panel is hidden, but it only acts when the panel is
        // shown.
        if (this.Visible)
        {
            foreach (DataGridViewRow dgvr in diagnosticGrid.SelectedRows)
            {
                dgvr.Selected = false;
            }

            // put a security-frozen ATA drive without partitions into standby
            if (ParentForm.cbDrive.SelectedIndex > -1)
            {
                drive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);

                if (!drive.Info.HasPartition && drive.Info.IsConnectable && (drive.Info.CommandSet == "ATA") && drive.Info.IsSecurityFrozen)
                {
                    drive.StandbyImmediate();
                }
            }
        }
    }

    protected void ConfigurationStatusUpdateHandler(Object sender, int RowIndex, DiagnosticStatus Status)
    {
        // Passes the row index and status to the SystemConfigurations instance that the grid
        // displays, then repaints the grid.
        SystemConfigurator.ConfigurationStatusUpdate(RowIndex, Status); // must update the configuration first so that the grid is correct.
        diagnosticGrid.Refresh();
    }

    protected void CellDoubleClicked(Object sender, DataGridViewCellEventArgs e)
    {
        ToolsWrapper diag = null;
        if (diagnosticGrid.SelectedRows.Count > 0)
        {
            diag = diagnosticGrid.SelectedRows[0].DataBoundItem as ToolsWrapper;
            // A double-click starts a tool only when CanRun allows it, the same rule that enables
            // Scan. The null EventArgs is never read by StartDiagnostic.
            if (diag.CanRun())
            {
                StartDiagnostic(this, null);
            }
         }
    }

    public ToolsPanel(Form form)
    {
        ToolTip toolTip = null;

        bool success = false;
        try
        {
            // InitializeComponent subscribes to ParentForm events, so it is called right after
            // Parent is assigned.
            this.Parent = form;
            InitializeComponent();

            // Setup tooltips
            toolTip = new ToolTip();
            // Delays are in milliseconds: a tip shows after 1 s, stays for 5 s, and another
            // appears 0.5 s after moving between controls.
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.SetToolTip(btnScan, ApplicationResources.btnRun_Tooltip);
            toolTip.SetToolTip(btnStop, ApplicationResources.btnStopTool_Tooltip);

            // Setup the background worker for diagnostics progress
            backgroundWorker_ = new BackgroundWorker();
            backgroundWorker_.WorkerReportsProgress = true;
            backgroundWorker_.DoWork += ExecuteDiagnostic;
            backgroundWorker_.ProgressChanged += UpdateDiagnosticStatus;
            backgroundWorker_.RunWorkerCompleted += DiagnosticCompleted;

            toolTip.SetToolTip(btnSchedule, ApplicationResources.btnSchedule_Tooltip);

            // Add headers
            lblDiagnosticHeader.Text = ApplicationResources.lblGridHeader_Tools;

            // Add tools
            diagnosticGrid.Add(new Trimmer());
            SystemConfigurator = new SystemConfigurations();
            // The tools appear as rows in the order they are added: Trimmer, System
            // Configurations, Secure Erase.
            diagnosticGrid.Add(SystemConfigurator);
            diagnosticGrid.Add(new SecureErase());

            success = true;
        }

        finally
        {
            // If any setup step throws, the panel is disposed and the exception still propagates
            // to the caller.
            if (!success) Dispose(true);
        }
    }
}
