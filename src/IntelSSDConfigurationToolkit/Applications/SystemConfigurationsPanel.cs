using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IntelSSDConfigurationToolkit.Applications {
    public class WriteCacheWrapper : SystemConfigurationsWrapper {
        public WriteCacheWrapper() : base(ApplicationResources.Configurations_WriteCache_Name) { }

        /// <summary>
        /// Applying changes nothing here; it only hands back the current state text.
        /// </summary>
        public override string optimizeSetting() {
            return this.State;
        }

        /// <summary>
        /// Write cache is never checked: the state is always None, no link is offered and the
        /// status stays Deferred.
        /// </summary>
        public override void updateState() {
            this.State = ApplicationResources.Configuration_None;
            this.ActionLink = string.Empty;
            this.recommendedAction_ = ApplicationResources.Configurations_WriteCache_RecommendedAction;
            this.Status = DiagnosticStatus.Deferred;
        }
    }
    
    public class SystemConfigurationsPanel : MainFormPanel {
        #region Protected Member Variables
        protected Button btnBack;
        protected Label lblSysConfigHeader;
        protected SystemConfigurationsGrid gridConfig;
        protected Dictionary<BackgroundWorker, SystemConfigurationsWrapper> Workers;

        protected WriteCacheWrapper WriteCache;
        #endregion

        #region Protected Event Handlers

        /// <summary>
        /// Event Handler for the optimize link in the grid
        /// </summary>
        ///
        /// <param name="sender">Generic sender object 
        /// used to send the event</param>
        /// <param name="e">Event Arguments that specify the grid cell location</param>
        protected void lnkOptimize_Click(
           object sender, DataGridViewCellEventArgs e) {
            SystemConfigurationsWrapper wrapper = null;
            // Column 3 is the action link column, by its position in the column list the grid
            // builds; reordering those columns breaks this check.
            if (e.ColumnIndex == 3) {
                  wrapper = (SystemConfigurationsWrapper)
                               gridConfig.Rows[e.RowIndex].DataBoundItem;
                  // A click only acts when the link text is the Optimize text, so empty or other
                  // links do nothing. A null ActionLink would throw here.
                  if (wrapper.ActionLink.Equals(ApplicationResources.SysConfig_Optimize)) {
                        // The state is refreshed before the change is applied, and the grid is
                        // repainted afterwards so the new status colour shows.
                        wrapper.updateState();
                        wrapper.optimizeSetting();
                        gridConfig.Refresh();
                        ParentForm.RaiseConfigurationStatusEvent(
                              this, e.RowIndex, wrapper.Status);
                  }
            }
        }

        /// <summary>
        /// Event Handler for the display tools panel button
        /// </summary>
        ///
        /// <param name="sender">Generic sender object 
        /// used to send the event</param>
        /// <param name="e">Empty Event Arguments</param>
        protected void DisplayToolsPanel(object sender, EventArgs e) {
            ParentForm.DisplayPanel(MainForm.MainFormPanels.ToolsPanel);
        }
        #endregion

        #region Border
        /// <summary>
        /// Draws a gray border around
        /// the datagrid
        /// </summary>
        ///
        /// <param name="e">Paint Event Arguments</param>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(
                Pens.LightGray,
                gridConfig.Left - 1, gridConfig.Top,
                gridConfig.Width + 1, gridConfig.Height);
        }
        #endregion

        #region UpdateData
        /// <summary>
        /// Overloaded version of the UpdateData event.
        /// </summary>
        ///
        /// <param name="sender">Generic sender object 
        /// used to send the event</param>
        protected void RefreshDriveScan(object sender) {
            BackgroundWorker worker = null;

            // The write cache row is dropped only when the manager reports no RAID array; with a
            // null manager or a RAID array present it stays. Once removed it is not found again,
            // so later rescans skip the removal.
            if (WriteCache != null && WriteCache.Manager != null
                && !WriteCache.Manager.HasIntelRSTRAIDArray()) {
                int removeAt = -1;
                // The matching row is found by reference to the bound item; if it is absent
                // removeAt stays -1 and nothing is removed.
                foreach (DataGridViewRow row in gridConfig.Rows) {
                    if (WriteCache == row.DataBoundItem) {
                        removeAt = row.Index;
                    }
                }
                if (removeAt != -1) {
                    gridConfig.Attributes.RemoveAt(removeAt); // through the bound list: Mono's Rows.RemoveAt drops the wrong row
                    IDisposable disposable = WriteCache as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
            }

            // Each remaining row gets its own worker, so all states are checked in parallel. Each
            // worker is stored against its wrapper so the completion handler can find the row to
            // report.
            foreach (DataGridViewRow row in gridConfig.Rows) {
                SystemConfigurationsWrapper wrapper =
                    (SystemConfigurationsWrapper)row.DataBoundItem;
                worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(wrapper.updateState);
                worker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(UpdateStateCompleted);
                Workers.Add(worker, wrapper);
                worker.RunWorkerAsync();
            }
            gridConfig.Refresh();
        }

        protected void UpdateStateCompleted(object sender, RunWorkerCompletedEventArgs e) {
            BackgroundWorker worker = null;
            worker = (BackgroundWorker)sender;
            // A worker not in the dictionary is ignored. The row is looked up again on completion
            // because its index may have changed since the worker started.
            if (Workers.ContainsKey(worker)) {
                foreach (DataGridViewRow row in gridConfig.Rows) {
                    SystemConfigurationsWrapper wrapper =
                        (SystemConfigurationsWrapper)row.DataBoundItem;
                    if (wrapper == Workers[worker]) {
                        ParentForm.RaiseConfigurationStatusEvent(
                            this, row.Index, Workers[worker].Status);
                    }
                }
                // Removing the finished worker keeps the dictionary from growing with every
                // rescan.
                Workers.Remove(worker);
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Method to draw the controls in this panel
        /// </summary>
        private void InitializeComponent() {
            // 
            // lblSysConfigHeader
            // 
            lblSysConfigHeader = new StyledLabel(String.Empty);
            lblSysConfigHeader.Location = new Point(15, 26);
            this.Controls.Add(lblSysConfigHeader);
            // 
            // btnBack
            // 
            btnBack = new StyledButton210(ApplicationResources.SysConfigBack_btn);
            btnBack.Location = new Point(500, 270);
            btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnBack.Click += new EventHandler(DisplayToolsPanel);
            this.Controls.Add(btnBack);
            // 
            // SystemConfigurationsGrid
            //
            gridConfig = new SystemConfigurationsGrid();
            gridConfig.Location = new Point(18, 48);
            this.Controls.Add(gridConfig);
            gridConfig.CellContentClick += new DataGridViewCellEventHandler(lnkOptimize_Click);
            //
            // SystemConfigurationsPanel
            //
            ParentForm.cbDrive.RefreshDriveScan +=
               new DriveComboBox.RefreshDriveScanHandler(RefreshDriveScan);
            this.Workers = new Dictionary<BackgroundWorker, SystemConfigurationsWrapper>();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for this panel object that calls the needed methods
        /// to create this panel on instantiation.
        /// </summary>
        ///
        /// <param name="form">Form control needed to set up this panels parent</param>
        public SystemConfigurationsPanel(Form form) {
            bool success = false;
            try {
                // The parent must be set before InitializeComponent, which subscribes to the drive
                // box on ParentForm.
                this.Parent = form;
                InitializeComponent();

                ToolTip toolTip = new ToolTip();
                toolTip.AutoPopDelay = 5000;
                toolTip.InitialDelay = 1000;
                toolTip.ReshowDelay = 500;

                lblSysConfigHeader.Text = ApplicationResources.SysConfig_title;

                // Rows are added in this order, which is also the row index order reported in
                // status events.
                gridConfig.Add(new WindowsServiceWrapper("SysMain", ApplicationResources.Configurations_Superfetch_Name));
                gridConfig.Add(new WindowsServiceWrapper("EMDMgmt", ApplicationResources.Configurations_Readyboost_Name));
                gridConfig.Add(new DIPMWrapper());
                WriteCache = new WriteCacheWrapper();
                gridConfig.Add(WriteCache);
                gridConfig.Add(new ScheduledDefragWrapper());

                // Each wrapper gets the manager before its initial status is reported, and the
                // write cache check in RefreshDriveScan depends on it being set.
                // The bound list, not the grid's rows: those only exist once the window is shown.
                foreach (SystemConfigurationsWrapper wrapper in gridConfig.Attributes) {
                    wrapper.Manager = ParentForm.Manager;
                    ParentForm.RaiseConfigurationStatusEvent(this, gridConfig.Attributes.IndexOf(wrapper), wrapper.Status);
                }

                gridConfig.Refresh();
                success = true;
            }
            finally {
                // On any failure during setup the panel is disposed so no partly built control is
                // left behind.
                if (!success) {
                    Dispose(true);
                }
            }
        }
        #endregion
    }
}
