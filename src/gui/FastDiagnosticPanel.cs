/*
 * A WinForms user control that shows and drives one quick diagnostic,
 * ToolboxFunction_Diagnostic_Fast, which has a read-scan phase and a data-integrity phase. The
 * constructor fills in localized text and sizes the header. It then stores the diagnostic,
 * subscribes to its started, stopped, status and progress events, and calls InitializeGUI to set
 * the buttons, rows, bars and icons from the diagnostic's current state. Start and Stop clicks
 * call Execute and Stop on the diagnostic. The event handlers may arrive on another thread, so
 * most of them re-enter on the UI thread through Invoke before touching controls.
 * OtherTestFinished rebuilds the state with running false, Dispose reaches Clear to unhook
 * everything, and help clicks in the header leave through ShowHelp with a page name.
 */
namespace gui
{
    using controls;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class FastDiagnosticPanel : UserControl
    {
        /// <summary>
        /// running is true when a test is already in progress. InitializeGUI uses it to keep Start
        /// disabled and, when this diagnostic is not the one running, to show the other-running
        /// notice.
        /// </summary>
        public FastDiagnosticPanel(
            ToolboxFunction_Diagnostic_Fast diagnostic_,
            bool running,
            Image image_drive,
            string image_text,
            string drive_text,
            int width,
            int top_height,
            int bottom_height)
        {
            // Must come first, because every following line writes to controls that
            // InitializeComponent creates.
            this.InitializeComponent();

            // Both managers are used only inside this constructor. The strings are read once into
            // the controls, and the managers are released right after.
            ResourceManager diagnostic_text = new ResourceManager("gui.DiagnosticText", typeof(FastDiagnosticPanel).Assembly);
            ResourceManager shared_text = new ResourceManager("gui.SharedText", typeof(FastDiagnosticPanel).Assembly);

            this.activityHeader.HeaderText = diagnostic_text.GetString("Header_Quick");
            this.activityHeader.HomeTooltip = diagnostic_text.GetString("Close_Tooltip");

            this.label_description.Text = diagnostic_text.GetString("Description_Quick");
            this.button_start.Text = diagnostic_text.GetString("Button_Start");
            this.button_stop.Text = diagnostic_text.GetString("Button_Stop");
            this.text_ReadScan.Text = diagnostic_text.GetString("Read Scan");
            this.text_DataIntegrity.Text = diagnostic_text.GetString("Data Integrity");
            this.text_other_running.Text = shared_text.GetString("Other_Running");

            // The type test keeps the cast from throwing if the manager type does not implement
            // IDisposable. The strings already copied into controls are unaffected.
            if (diagnostic_text is System.IDisposable)
            {
                ((System.IDisposable)diagnostic_text).Dispose();
            }
            if (shared_text is System.IDisposable)
            {
                ((System.IDisposable)shared_text).Dispose();
            }

            // The control height is the sum of the two header parts; for example, top_height 100
            // and bottom_height 350 give a height of 450 at the given width.
            base.Size = new Size(width, top_height + bottom_height);

            this.activityHeader.panel_bottom.Height = bottom_height;
            this.activityHeader.panel_top.Height = top_height;

            // image_text becomes the visible drive label, while drive_text is stored separately as
            // the header's DriveName.
            this.activityHeader.picture_drive.BackgroundImage = image_drive;
            this.activityHeader.label_drive.Text = image_text;
            this.activityHeader.DriveName = drive_text;

            // Must be set before the subscriptions below and before InitializeGUI, since both
            // dereference it.
            this.diagnostic = diagnostic_;

            this.diagnostic.Started += new ToolboxFunction.StartedHandler(this.Started);
            this.diagnostic.Stopped += new ToolboxFunction.StoppedHandler(this.Stopped);
            this.diagnostic.ReadScan_Started += new ToolboxFunction.StartedHandler(this.ReadScan_Started);
            this.diagnostic.ReadScan_Stopped += new ToolboxFunction.StoppedHandler(this.ReadScan_Stopped);
            this.diagnostic.DataIntegrity_Started += new ToolboxFunction.StartedHandler(this.DataIntegrity_Started);
            this.diagnostic.DataIntegrity_Stopped += new ToolboxFunction.StoppedHandler(this.DataIntegrity_Stopped);
            // The two progress events are static, so the subscription lives on the type, not on
            // the diagnostic instance. Every subscribed panel receives each progress call, and the
            // type keeps a reference to this panel until Clear removes it.
            ToolboxFunction_Diagnostic_Fast.ReadScan_Progress += new ToolboxFunction.ProgressHandler(this.ReadScan_Progress);
            this.diagnostic.ReadScan_Status += new ToolboxFunction.StatusHandler(this.ReadScan_Status);
            ToolboxFunction_Diagnostic_Fast.DataIntegrity_Progress += new ToolboxFunction.ProgressHandler(this.DataIntegrity_Progress);
            this.diagnostic.DataIntegrity_Status += new ToolboxFunction.StatusHandler(this.DataIntegrity_Status);
            // Runs after all handlers are attached, so the initial layout reflects the diagnostic
            // as it stands at construction.
            this.InitializeGUI(running);
        }

        /// <summary>
        /// Raised through raise_ShowHelp with the help page name when the header's help button is
        /// clicked.
        /// </summary>
        public event ShowHelpHandler ShowHelp;

        /// <summary>
        /// Unhooks the events and nulls diagnostic, so the panel ignores later Start/Stop clicks
        /// and OtherTestFinished calls; once it is null, nothing is left to unhook. Dispose(true)
        /// calls this through DisposeControls.
        /// </summary>
        public void Clear()
        {
            // Only detaches the children from this control. The fields still reference them, so
            // DisposeControls can dispose each one afterwards.
            this.Controls.Clear();
            if (this.diagnostic == null)
            {
                return;
            }
            // Removing with a freshly built delegate works because delegate equality compares
            // target and method, so each -= matches the += made in the constructor.
            this.diagnostic.Started -= new ToolboxFunction.StartedHandler(this.Started);
            this.diagnostic.Stopped -= new ToolboxFunction.StoppedHandler(this.Stopped);
            this.diagnostic.ReadScan_Started -= new ToolboxFunction.StartedHandler(this.ReadScan_Started);
            this.diagnostic.ReadScan_Stopped -= new ToolboxFunction.StoppedHandler(this.ReadScan_Stopped);
            this.diagnostic.DataIntegrity_Started -= new ToolboxFunction.StartedHandler(this.DataIntegrity_Started);
            this.diagnostic.DataIntegrity_Stopped -= new ToolboxFunction.StoppedHandler(this.DataIntegrity_Stopped);
            ToolboxFunction_Diagnostic_Fast.ReadScan_Progress -= new ToolboxFunction.ProgressHandler(this.ReadScan_Progress);
            this.diagnostic.ReadScan_Status -= new ToolboxFunction.StatusHandler(this.ReadScan_Status);
            ToolboxFunction_Diagnostic_Fast.DataIntegrity_Progress -= new ToolboxFunction.ProgressHandler(this.DataIntegrity_Progress);
            this.diagnostic.DataIntegrity_Status -= new ToolboxFunction.StatusHandler(this.DataIntegrity_Status);
            this.diagnostic = null;
        }

        /// <summary>
        /// Later blocks override earlier ones. For example, when the diagnostic is running, the
        /// first block may enable Start, but the IsRunning block then disables Start and enables
        /// Stop. When it is complete, that block sets Start to !running again and leaves Stop
        /// disabled.
        /// </summary>
        public void InitializeGUI(bool running)
        {
            // Start is enabled only when at least one phase can be enabled and running is false.
            // Stop always begins disabled here.
            if (this.diagnostic.CanEnable_ReadScan() || this.diagnostic.CanEnable_DataIntegrity())
            {
                this.button_start.Enabled = !running;
                this.button_stop.Enabled = false;
            }
            else
            {
                this.button_start.Enabled = false;
                this.button_stop.Enabled = false;
            }
            // A phase that cannot be enabled still has its name and status label shown, so the row
            // is visible even though no run will fill its bar.
            if (!this.diagnostic.CanEnable_ReadScan())
            {
                this.text_ReadScan.Visible = true;
                this.label_read_scan_status.Visible = true;
            }
            if (!this.diagnostic.CanEnable_DataIntegrity())
            {
                this.text_DataIntegrity.Visible = true;
                this.label_data_integrity_status.Visible = true;
            }
            // Three cases: this diagnostic is running (Stop only, notice hidden); another test is
            // running and a phase could run (notice shown); otherwise the notice is hidden.
            // BringToFront and SendToBack change the notice's z-order among its siblings in
            // panel_activity.
            if (this.diagnostic.IsRunning())
            {
                this.button_start.Enabled = false;
                this.button_stop.Enabled = true;
                this.text_other_running.Visible = false;
                this.text_other_running.SendToBack();
            }
            else if (running && (this.diagnostic.CanEnable_ReadScan() || this.diagnostic.CanEnable_DataIntegrity()))
            {
                this.text_other_running.BringToFront();
                this.text_other_running.Visible = true;
            }
            else
            {
                this.text_other_running.Visible = false;
                this.text_other_running.SendToBack();
            }
            // A completed diagnostic shows both rows. The bar and result icon appear only for
            // phases that report stopped.
            if (this.diagnostic.IsComplete())
            {
                this.button_start.Enabled = !running;
                this.button_stop.Enabled = false;
                this.text_ReadScan.Visible = true;
                this.label_read_scan_status.Visible = true;
                this.text_DataIntegrity.Visible = true;
                this.label_data_integrity_status.Visible = true;
                if (this.diagnostic.IsStopped_ReadScan())
                {
                    this.progressBar_ReadScan.Visible = true;
                    this.image_read_scan.Visible = true;
                }
                if (this.diagnostic.IsStopped_DataIntegrity())
                {
                    this.progressBar_DataIntegrity.Visible = true;
                    this.image_data_integrity.Visible = true;
                }
            }
            else
            {
                // Not complete: only phases that are running or stopped get their row and bar. The
                // result icon is added only once that phase has stopped.
                if (this.diagnostic.IsRunning_ReadScan() || this.diagnostic.IsStopped_ReadScan())
                {
                    this.text_ReadScan.Visible = true;
                    this.label_read_scan_status.Visible = true;
                    this.progressBar_ReadScan.Visible = true;
                    if (this.diagnostic.IsStopped_ReadScan())
                    {
                        this.image_read_scan.Visible = true;
                    }
                }
                if (this.diagnostic.IsRunning_DataIntegrity() || this.diagnostic.IsStopped_DataIntegrity())
                {
                    this.text_DataIntegrity.Visible = true;
                    this.label_data_integrity_status.Visible = true;
                    this.progressBar_DataIntegrity.Visible = true;
                    if (this.diagnostic.IsStopped_DataIntegrity())
                    {
                        this.image_data_integrity.Visible = true;
                    }
                }
            }
            if (this.diagnostic != null)
            {
                this.diagnostic.Update();
            }
        }

        /// <summary>
        /// Called when some other test ends. Passing running false re-enables Start where a phase
        /// can run, and hides the other-running notice unless this diagnostic is running. After
        /// Clear it does nothing.
        /// </summary>
        public void OtherTestFinished()
        {
            if (this.diagnostic != null)
            {
                this.InitializeGUI(false);
            }
        }

        public delegate void ShowHelpHandler(string url);

        /// <summary>
        /// Designer-only constructor. diagnostic stays null here, so InitializeGUI must not be
        /// called on an instance built this way.
        /// </summary>
        public FastDiagnosticPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds the control tree. panel_activity holds the rows, status labels, icons, bars,
        /// notice and table_buttons, which places flow_buttons (Start then Stop) in column 1, row
        /// 0. Layout is suspended while resources and properties are applied, then resumed and
        /// performed from the innermost panel outward.
        /// </summary>
        protected void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FastDiagnosticPanel));
            this.text_DataIntegrity = new Label();
            this.text_ReadScan = new Label();
            this.panel_activity = new Panel();
            this.table_buttons = new CustomTableLayoutPanel();
            this.flow_buttons = new CustomFlowLayoutPanel();
            this.button_start = new Button_Activity();
            this.button_stop = new Button_Activity();
            this.label_data_integrity_status = new RichTextBox();
            this.label_read_scan_status = new RichTextBox();
            this.label_description = new RichTextBox();
            this.image_data_integrity = new StatusIcon();
            this.image_read_scan = new StatusIcon();
            this.progressBar_ReadScan = new CustomProgressBar();
            this.progressBar_DataIntegrity = new CustomProgressBar();
            this.text_other_running = new RichTextBox();
            this.activityHeader = new ActivityHeader();
            this.panel_activity.SuspendLayout();
            this.table_buttons.SuspendLayout();
            this.flow_buttons.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.text_DataIntegrity, "text_DataIntegrity");
            this.text_DataIntegrity.BackColor = Color.White;
            this.text_DataIntegrity.ForeColor = Color.Black;
            this.text_DataIntegrity.Name = "text_DataIntegrity";
            resources.ApplyResources(this.text_ReadScan, "text_ReadScan");
            this.text_ReadScan.BackColor = Color.White;
            this.text_ReadScan.ForeColor = Color.Black;
            this.text_ReadScan.Name = "text_ReadScan";
            resources.ApplyResources(this.panel_activity, "panel_activity");
            this.panel_activity.BackColor = Color.White;
            this.panel_activity.Controls.Add(this.table_buttons);
            this.panel_activity.Controls.Add(this.label_data_integrity_status);
            this.panel_activity.Controls.Add(this.label_read_scan_status);
            this.panel_activity.Controls.Add(this.label_description);
            this.panel_activity.Controls.Add(this.image_data_integrity);
            this.panel_activity.Controls.Add(this.image_read_scan);
            this.panel_activity.Controls.Add(this.text_ReadScan);
            this.panel_activity.Controls.Add(this.text_DataIntegrity);
            this.panel_activity.Controls.Add(this.progressBar_ReadScan);
            this.panel_activity.Controls.Add(this.progressBar_DataIntegrity);
            this.panel_activity.Controls.Add(this.text_other_running);
            this.panel_activity.Name = "panel_activity";
            resources.ApplyResources(this.table_buttons, "table_buttons");
            this.table_buttons.Controls.Add(this.flow_buttons, 1, 0);
            this.table_buttons.MinimumSize = new Size(0x200, 0x1d);
            this.table_buttons.Name = "table_buttons";
            resources.ApplyResources(this.flow_buttons, "flow_buttons");
            this.flow_buttons.Controls.Add(this.button_start);
            this.flow_buttons.Controls.Add(this.button_stop);
            this.flow_buttons.Name = "flow_buttons";
            resources.ApplyResources(this.button_start, "button_start");
            this.button_start.BackColor = Color.White;
            this.button_start.CanActive = false;
            this.button_start.FlatAppearance.BorderSize = 0;
            this.button_start.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button_start.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button_start.MaximumSize = new Size(170, 200);
            this.button_start.MinimumSize = new Size(0x55, 0x1d);
            this.button_start.Name = "button_start";
            this.button_start.Selected = false;
            this.button_start.UseMnemonic = false;
            this.button_start.UseVisualStyleBackColor = false;
            this.button_start.Clicked += new ImageButton.ClickedHandler(this.button_start_Clicked);
            resources.ApplyResources(this.button_stop, "button_stop");
            this.button_stop.BackColor = Color.White;
            this.button_stop.CanActive = false;
            this.button_stop.FlatAppearance.BorderSize = 0;
            this.button_stop.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button_stop.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button_stop.MaximumSize = new Size(170, 200);
            this.button_stop.MinimumSize = new Size(0x55, 0x1d);
            this.button_stop.Name = "button_stop";
            this.button_stop.Selected = false;
            this.button_stop.UseMnemonic = false;
            this.button_stop.UseVisualStyleBackColor = false;
            this.button_stop.Clicked += new ImageButton.ClickedHandler(this.button_stop_Clicked);
            resources.ApplyResources(this.label_data_integrity_status, "label_data_integrity_status");
            this.label_data_integrity_status.BackColor = Color.White;
            this.label_data_integrity_status.BorderStyle = BorderStyle.None;
            this.label_data_integrity_status.Name = "label_data_integrity_status";
            this.label_data_integrity_status.ReadOnly = true;
            resources.ApplyResources(this.label_read_scan_status, "label_read_scan_status");
            this.label_read_scan_status.BackColor = Color.White;
            this.label_read_scan_status.BorderStyle = BorderStyle.None;
            this.label_read_scan_status.Name = "label_read_scan_status";
            this.label_read_scan_status.ReadOnly = true;
            resources.ApplyResources(this.label_description, "label_description");
            this.label_description.BackColor = Color.White;
            this.label_description.BorderStyle = BorderStyle.None;
            this.label_description.ForeColor = Color.Black;
            this.label_description.MinimumSize = new Size(0x200, 0x5c);
            this.label_description.Name = "label_description";
            this.label_description.ReadOnly = true;
            resources.ApplyResources(this.image_data_integrity, "image_data_integrity");
            this.image_data_integrity.BackColor = Color.White;
            this.image_data_integrity.Name = "image_data_integrity";
            this.image_data_integrity.Passed = false;
            resources.ApplyResources(this.image_read_scan, "image_read_scan");
            this.image_read_scan.BackColor = Color.White;
            this.image_read_scan.Name = "image_read_scan";
            this.image_read_scan.Passed = false;
            resources.ApplyResources(this.progressBar_ReadScan, "progressBar_ReadScan");
            this.progressBar_ReadScan.BackColor = Color.White;
            this.progressBar_ReadScan.Name = "progressBar_ReadScan";
            this.progressBar_ReadScan.Percent = 0;
            resources.ApplyResources(this.progressBar_DataIntegrity, "progressBar_DataIntegrity");
            this.progressBar_DataIntegrity.BackColor = Color.White;
            this.progressBar_DataIntegrity.Name = "progressBar_DataIntegrity";
            this.progressBar_DataIntegrity.Percent = 0;
            resources.ApplyResources(this.text_other_running, "text_other_running");
            this.text_other_running.BackColor = Color.White;
            this.text_other_running.BorderStyle = BorderStyle.None;
            this.text_other_running.ForeColor = Color.Blue;
            this.text_other_running.MinimumSize = new Size(0x200, 0x93);
            this.text_other_running.Name = "text_other_running";
            resources.ApplyResources(this.activityHeader, "activityHeader");
            this.activityHeader.BackColor = Color.Transparent;
            this.activityHeader.BackTooltip = "";
            this.activityHeader.DriveName = "";
            this.activityHeader.HeaderText = "";
            this.activityHeader.HideBack = true;
            this.activityHeader.HideLabel = false;
            this.activityHeader.HomeTooltip = "";
            this.activityHeader.MinimumSize = new Size(0x216, 0x1ba);
            this.activityHeader.Name = "activityHeader";
            this.activityHeader.HelpClicked += new ActivityHeader.HelpClickedHandler(this.activityHeader_HelpClicked);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.panel_activity);
            base.Controls.Add(this.activityHeader);
            base.DoubleBuffered = true;
            this.MinimumSize = new Size(0x216, 0x1ba);
            this.Name = "FastDiagnosticPanel";
            this.panel_activity.ResumeLayout(false);
            this.panel_activity.PerformLayout();
            this.table_buttons.ResumeLayout(false);
            this.table_buttons.PerformLayout();
            this.flow_buttons.ResumeLayout(false);
            this.flow_buttons.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// The managed cleanup sits in try so base.Dispose(true) still runs if DisposeControls
        /// throws. The finalizer path (disposing false) skips all control and event cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeControls();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// The page name is fixed; whoever handles ShowHelp decides how to open it.
        /// </summary>
        private void activityHeader_HelpClicked()
        {
            this.raise_ShowHelp("Quick_Diagnostic.htm");
        }

        /// <summary>
        /// Clear runs first, so the diagnostic's events are unhooked before the controls those
        /// handlers write to are disposed. Each field is null-checked before Dispose.
        /// </summary>
        private void DisposeControls()
        {
            this.Clear();
            if (this.image_read_scan != null)
            {
                this.image_read_scan.Dispose();
            }
            if (this.image_data_integrity != null)
            {
                this.image_data_integrity.Dispose();
            }
            if (this.text_DataIntegrity != null)
            {
                this.text_DataIntegrity.Dispose();
            }
            if (this.text_ReadScan != null)
            {
                this.text_ReadScan.Dispose();
            }
            if (this.label_description != null)
            {
                this.label_description.Dispose();
            }
            if (this.label_read_scan_status != null)
            {
                this.label_read_scan_status.Dispose();
            }
            if (this.label_data_integrity_status != null)
            {
                this.label_data_integrity_status.Dispose();
            }
            if (this.progressBar_ReadScan != null)
            {
                this.progressBar_ReadScan.Dispose();
            }
            if (this.progressBar_DataIntegrity != null)
            {
                this.progressBar_DataIntegrity.Dispose();
            }
            if (this.button_start != null)
            {
                this.button_start.Dispose();
            }
            if (this.button_stop != null)
            {
                this.button_stop.Dispose();
            }
            if (this.activityHeader != null)
            {
                this.activityHeader.Dispose();
            }
            if (this.panel_activity != null)
            {
                this.panel_activity.Dispose();
            }
            if (this.text_other_running != null)
            {
                this.text_other_running.Dispose();
            }
            if (this.flow_buttons != null)
            {
                this.flow_buttons.Dispose();
            }
            if (this.table_buttons != null)
            {
                this.table_buttons.Dispose();
            }
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// The UI is switched to the running state before Execute is called. Old result icons are
        /// hidden and both rows shown, so a second run starts from a blank result. Does nothing
        /// after Clear.
        /// </summary>
        private void button_start_Clicked(ImageButton e)
        {
            if (this.diagnostic != null)
            {
                this.button_start.Enabled = false;
                this.button_stop.Enabled = true;
                this.image_read_scan.Visible = false;
                this.image_data_integrity.Visible = false;
                this.label_read_scan_status.Visible = true;
                this.label_data_integrity_status.Visible = true;
                this.text_ReadScan.Visible = true;
                this.text_DataIntegrity.Visible = true;
                this.diagnostic.Execute();
            }
        }

        /// <summary>
        /// The local copy keeps the null check and the Stop call on the same reference.
        /// </summary>
        private void button_stop_Clicked(ImageButton e)
        {
            ToolboxFunction_Diagnostic_Fast diagnostic = this.diagnostic;
            if (diagnostic != null)
            {
                diagnostic.Stop();
            }
        }

        /// <summary>
        /// Raised from a static event and not marshalled to the UI thread here; the bar's Percent
        /// hands itself to the UI thread.
        /// </summary>
        private void DataIntegrity_Progress(int progress)
        {
            this.progressBar_DataIntegrity.Percent = progress;
        }

        /// <summary>
        /// Control.Invoke runs the same method with the same argument on the UI thread and blocks
        /// the calling thread until it returns.
        /// </summary>
        private void DataIntegrity_Started(object sender)
        {
            if (this.InvokeRequired)
            {
                SetFunctionCallback method = new SetFunctionCallback(this.DataIntegrity_Started);
                object[] args = new object[] { sender };
                this.Invoke(method, args);
            }
            else
            {
                this.image_data_integrity.Visible = false;
                this.label_data_integrity_status.Visible = true;
            }
        }

        /// <summary>
        /// result selects the icon and colour. A result of 1 shows the failed icon in red, and 0
        /// shows the passed icon in green. Any other value hides the icon and colours the text
        /// blue. The text itself always comes from StatusParser.ParseStatus(status).
        /// </summary>
        private void DataIntegrity_Status(int status, int result)
        {
            if (this.label_data_integrity_status.InvokeRequired)
            {
                SetStatusCallback method = new SetStatusCallback(this.DataIntegrity_Status);
                object[] args = new object[] { status, result };
                this.label_data_integrity_status.Invoke(method, args);
            }
            else
            {
                this.label_data_integrity_status.Text = StatusParser.ParseStatus(status);
                if (result == 1)
                {
                    this.image_data_integrity.Visible = true;
                    this.image_data_integrity.Passed = false;
                    this.label_data_integrity_status.ForeColor = Color.Red;
                }
                else if (result == 0)
                {
                    this.image_data_integrity.Visible = true;
                    this.image_data_integrity.Passed = true;
                    this.label_data_integrity_status.ForeColor = Color.Green;
                }
                else
                {
                    this.image_data_integrity.Visible = false;
                    this.label_data_integrity_status.ForeColor = Color.Blue;
                }
            }
        }

        /// <summary>
        /// Only makes the icon visible. Its pass or fail image is whatever the last
        /// DataIntegrity_Status call set through Passed.
        /// </summary>
        private void DataIntegrity_Stopped(object sender, [MarshalAs(UnmanagedType.U1)] bool is_passing, [MarshalAs(UnmanagedType.U1)] bool is_failing, [MarshalAs(UnmanagedType.U1)] bool is_dropped)
        {
            if (this.InvokeRequired)
            {
                SetCompletionCallback method = new SetCompletionCallback(this.DataIntegrity_Stopped);
                object[] args = new object[] { sender, is_passing, is_failing, is_dropped };
                this.Invoke(method, args);
            }
            else
            {
                this.image_data_integrity.Visible = true;
            }
        }

        /// <summary>
        /// Same as DataIntegrity_Progress, but for the read-scan bar.
        /// </summary>
        private void ReadScan_Progress(int progress)
        {
            this.progressBar_ReadScan.Percent = progress;
        }

        /// <summary>
        /// Read-scan counterpart of DataIntegrity_Started: it hides the previous result icon and
        /// shows the status label, on the UI thread.
        /// </summary>
        private void ReadScan_Started(object sender)
        {
            if (this.InvokeRequired)
            {
                SetFunctionCallback method = new SetFunctionCallback(this.ReadScan_Started);
                object[] args = new object[] { sender };
                this.Invoke(method, args);
            }
            else
            {
                this.image_read_scan.Visible = false;
                this.label_read_scan_status.Visible = true;
            }
        }

        /// <summary>
        /// Uses the same result mapping as DataIntegrity_Status (1 red and failed, 0 green and
        /// passed, other blue with the icon hidden), applied to the read-scan row.
        /// </summary>
        private void ReadScan_Status(int status, int result)
        {
            if (this.label_data_integrity_status.InvokeRequired)
            {
                SetStatusCallback method = new SetStatusCallback(this.ReadScan_Status);
                object[] args = new object[] { status, result };
                this.label_read_scan_status.Invoke(method, args);
            }
            else
            {
                this.label_read_scan_status.Text = StatusParser.ParseStatus(status);
                if (result == 1)
                {
                    this.image_read_scan.Visible = true;
                    this.image_read_scan.Passed = false;
                    this.label_read_scan_status.ForeColor = Color.Red;
                }
                else if (result == 0)
                {
                    this.image_read_scan.Visible = true;
                    this.image_read_scan.Passed = true;
                    this.label_read_scan_status.ForeColor = Color.Green;
                }
                else
                {
                    this.image_read_scan.Visible = false;
                    this.label_read_scan_status.ForeColor = Color.Blue;
                }
            }
        }

        /// <summary>
        /// Shows the read-scan icon with the Passed value left by the last ReadScan_Status call.
        /// </summary>
        private void ReadScan_Stopped(object sender, [MarshalAs(UnmanagedType.U1)] bool is_passing, [MarshalAs(UnmanagedType.U1)] bool is_failing, [MarshalAs(UnmanagedType.U1)] bool is_dropped)
        {
            if (this.InvokeRequired)
            {
                SetCompletionCallback method = new SetCompletionCallback(this.ReadScan_Stopped);
                object[] args = new object[] { sender, is_passing, is_failing, is_dropped };
                this.Invoke(method, args);
            }
            else
            {
                this.image_read_scan.Visible = true;
            }
        }

        /// <summary>
        /// Copying the event to a local keeps an unsubscribe between the null check and the call
        /// from leaving a null handler.
        /// </summary>
        protected void raise_ShowHelp(string url)
        {
            ShowHelpHandler handler = this.ShowHelp;
            if (handler != null)
            {
                handler(url);
            }
        }

        /// <summary>
        /// Whole-run start. A progress bar appears only for a phase that can be enabled, while both
        /// row names are shown either way.
        /// </summary>
        private void Started(object sender)
        {
            if (this.InvokeRequired)
            {
                SetFunctionCallback method = new SetFunctionCallback(this.Started);
                object[] args = new object[] { sender };
                this.Invoke(method, args);
            }
            else
            {
                if (this.diagnostic.CanEnable_ReadScan())
                {
                    this.progressBar_ReadScan.Visible = true;
                }
                if (this.diagnostic.CanEnable_DataIntegrity())
                {
                    this.progressBar_DataIntegrity.Visible = true;
                }
                this.text_ReadScan.Visible = true;
                this.text_DataIntegrity.Visible = true;
            }
        }

        /// <summary>
        /// Whole-run stop. Start becomes clickable again and Stop is disabled, marshalled through
        /// button_start's handle.
        /// </summary>
        private void Stopped(object sender, [MarshalAs(UnmanagedType.U1)] bool is_passing, [MarshalAs(UnmanagedType.U1)] bool is_failing, [MarshalAs(UnmanagedType.U1)] bool is_dropped)
        {
            if (this.button_start.InvokeRequired)
            {
                SetCompletionCallback method = new SetCompletionCallback(this.Stopped);
                object[] args = new object[] { sender, is_passing, is_failing, is_dropped };
                this.button_start.Invoke(method, args);
            }
            else
            {
                this.button_start.Enabled = true;
                this.button_stop.Enabled = false;
            }
        }

        private Label text_DataIntegrity;
        private Label text_ReadScan;
        private RichTextBox label_description;
        private RichTextBox label_read_scan_status;
        private RichTextBox label_data_integrity_status;
        private StatusIcon image_read_scan;
        private StatusIcon image_data_integrity;
        private CustomProgressBar progressBar_ReadScan;
        private CustomProgressBar progressBar_DataIntegrity;
        private Panel panel_activity;
        private Button_Activity button_start;
        private Button_Activity button_stop;
        private CustomFlowLayoutPanel flow_buttons;
        private RichTextBox text_other_running;
        private CustomTableLayoutPanel table_buttons;
        private IContainer components;
        public ActivityHeader activityHeader;

        /// <summary>
        /// Null in the designer constructor and after Clear. The click handlers and
        /// OtherTestFinished check it before use.
        /// </summary>
        private ToolboxFunction_Diagnostic_Fast diagnostic;

        /// <summary>
        /// The private delegates mirror the handler signatures so Invoke can call the same method
        /// again with boxed arguments. U1 marshals each bool as a single byte.
        /// </summary>
        private delegate void SetCompletionCallback(object sender, [MarshalAs(UnmanagedType.U1)] bool is_passing, [MarshalAs(UnmanagedType.U1)] bool is_failing, [MarshalAs(UnmanagedType.U1)] bool is_dropped);

        private delegate void SetFunctionCallback(object sender);
        private delegate void SetStatusCallback(int status, int result);
    }
}
