namespace gui
{
    using controls;
    using Interfaces;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Panel of a two-row diagnostic (read scan and data integrity) bound to one IDiagnosticScan,
    /// laid out as FastDiagnosticPanel is. A subclass sets the header, description and help page,
    /// then calls InitializeGUI.
    /// </summary>
    public class DiagnosticPanel : UserControl
    {
        protected string help_page;
        public ActivityHeader activityHeader = new ActivityHeader();
        protected RichTextBox label_description = new RichTextBox();
        private Panel panel_activity = new Panel();
        private Row read_scan;
        private Row data_integrity;
        private RichTextBox text_other_running = new RichTextBox();
        private CustomTableLayoutPanel table_buttons = new CustomTableLayoutPanel();
        private CustomFlowLayoutPanel flow_buttons = new CustomFlowLayoutPanel();
        private Button_Activity button_start = new Button_Activity();
        private Button_Activity button_stop = new Button_Activity();
        private IDiagnosticScan diagnostic;

        public delegate void ShowHelpHandler(string url);
        public event ShowHelpHandler ShowHelp;

        public DiagnosticPanel(IDiagnosticScan diagnosticScan, bool running, Image image_drive, string image_text, string drive_text, int width, int top_height, int bottom_height)
        {
            ResourceManager diagnostic_text = new ResourceManager("gui.DiagnosticText", typeof(DiagnosticPanel).Assembly);
            read_scan = new Row(this, diagnostic_text.GetString("Read Scan"));
            data_integrity = new Row(this, diagnostic_text.GetString("Data Integrity"));
            InitializeComponent();
            activityHeader.HomeTooltip = diagnostic_text.GetString("Close_Tooltip");
            button_start.Text = diagnostic_text.GetString("Button_Start");
            button_stop.Text = diagnostic_text.GetString("Button_Stop");
            text_other_running.Text = new ResourceManager("gui.SharedText", typeof(DiagnosticPanel).Assembly).GetString("Other_Running");
            Size = new Size(width, top_height + bottom_height);
            activityHeader.panel_bottom.Height = bottom_height;
            activityHeader.panel_top.Height = top_height;
            activityHeader.picture_drive.BackgroundImage = image_drive;
            activityHeader.label_drive.Text = image_text;
            activityHeader.DriveName = drive_text;
            activityHeader.HelpClicked += activityHeader_HelpClicked;
            button_start.Clicked += button_start_Clicked;
            button_stop.Clicked += button_stop_Clicked;
            diagnostic = diagnosticScan;
            diagnostic.Started += Started;
            diagnostic.Stopped += Stopped;
            diagnostic.ReadScan_Started += read_scan.Started;
            diagnostic.ReadScan_Stopped += read_scan.Stopped;
            diagnostic.ReadScan_Status += read_scan.Status;
            diagnostic.ReadScanProgress += read_scan.bar.SetPercent;
            diagnostic.DataIntegrity_Started += data_integrity.Started;
            diagnostic.DataIntegrity_Stopped += data_integrity.Stopped;
            diagnostic.DataIntegrity_Status += data_integrity.Status;
            diagnostic.DataIntegrityProgress += data_integrity.bar.SetPercent;
        }

        /// <summary>
        /// Shows the state of the diagnostic: rows that cannot run, or have run, show their
        /// status; Start is offered when this one can run and no other test runs.
        /// </summary>
        public void InitializeGUI(bool running)
        {
            bool can_run = diagnostic.CanEnable_ReadScan() || diagnostic.CanEnable_DataIntegrity();
            bool complete = diagnostic.IsComplete();
            button_start.Enabled = can_run && !running && !diagnostic.IsRunning();
            button_stop.Enabled = diagnostic.IsRunning();
            text_other_running.Visible = running && can_run && !diagnostic.IsRunning();
            // The notice overlaps the rows.
            if (text_other_running.Visible)
            {
                text_other_running.BringToFront();
            }
            else
            {
                text_other_running.SendToBack();
            }
            read_scan.Show(diagnostic.CanEnable_ReadScan(), complete, diagnostic.IsRunning_ReadScan(), diagnostic.IsStopped_ReadScan());
            data_integrity.Show(diagnostic.CanEnable_DataIntegrity(), complete, diagnostic.IsRunning_DataIntegrity(), diagnostic.IsStopped_DataIntegrity());
            diagnostic.Update();
        }

        /// <summary>
        /// Unhooks the diagnostic's events; the panel then ignores Start and Stop.
        /// </summary>
        public void Clear()
        {
            if (diagnostic == null)
            {
                return;
            }
            diagnostic.Started -= Started;
            diagnostic.Stopped -= Stopped;
            diagnostic.ReadScan_Started -= read_scan.Started;
            diagnostic.ReadScan_Stopped -= read_scan.Stopped;
            diagnostic.ReadScan_Status -= read_scan.Status;
            diagnostic.ReadScanProgress -= read_scan.bar.SetPercent;
            diagnostic.DataIntegrity_Started -= data_integrity.Started;
            diagnostic.DataIntegrity_Stopped -= data_integrity.Stopped;
            diagnostic.DataIntegrity_Status -= data_integrity.Status;
            diagnostic.DataIntegrityProgress -= data_integrity.bar.SetPercent;
            diagnostic = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
            }
            base.Dispose(disposing);
        }

        private void activityHeader_HelpClicked()
        {
            if (ShowHelp != null)
            {
                ShowHelp(help_page);
            }
        }

        /// <summary>
        /// Hides the last results and shows both rows before the scan starts.
        /// </summary>
        private void button_start_Clicked(ImageButton e)
        {
            if (diagnostic != null)
            {
                button_start.Enabled = false;
                button_stop.Enabled = true;
                read_scan.Reset();
                data_integrity.Reset();
                diagnostic.Execute();
            }
        }

        private void button_stop_Clicked(ImageButton e)
        {
            if (diagnostic != null)
            {
                diagnostic.Stop();
            }
        }

        private void Started(object sender)
        {
            // Raised on the scan's thread; the controls are changed on the panel's.
            if (InvokeRequired)
            {
                Invoke(new ToolboxFunction.StartedHandler(Started), sender);
                return;
            }
            read_scan.bar.Visible = diagnostic.CanEnable_ReadScan();
            data_integrity.bar.Visible = diagnostic.CanEnable_DataIntegrity();
            read_scan.name.Visible = true;
            data_integrity.name.Visible = true;
        }

        private void Stopped(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            if (InvokeRequired)
            {
                Invoke(new ToolboxFunction.StoppedHandler(Stopped), sender, is_passing, is_failing, is_dropped);
                return;
            }
            button_start.Enabled = true;
            button_stop.Enabled = false;
        }

        /// <summary>
        /// Names the controls as FastDiagnosticPanel does and applies its layout resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FastDiagnosticPanel));
            Control[] rows = { table_buttons, data_integrity.status, read_scan.status, label_description, data_integrity.icon, read_scan.icon, read_scan.name, data_integrity.name, read_scan.bar, data_integrity.bar, text_other_running };
            string[] names = { "table_buttons", "label_data_integrity_status", "label_read_scan_status", "label_description", "image_data_integrity", "image_read_scan", "text_ReadScan", "text_DataIntegrity", "progressBar_ReadScan", "progressBar_DataIntegrity", "text_other_running" };
            SuspendLayout();
            resources.ApplyResources(panel_activity, "panel_activity");
            panel_activity.BackColor = Color.White;
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].BackColor = Color.White;
                resources.ApplyResources(rows[i], names[i]);
                panel_activity.Controls.Add(rows[i]);
            }
            foreach (RichTextBox box in new RichTextBox[] { label_description, read_scan.status, data_integrity.status, text_other_running })
            {
                box.BorderStyle = BorderStyle.None;
                box.ReadOnly = true;
            }
            text_other_running.ForeColor = Color.Blue;
            table_buttons.Controls.Add(flow_buttons, 1, 0);
            resources.ApplyResources(flow_buttons, "flow_buttons");
            flow_buttons.Controls.Add(button_start);
            flow_buttons.Controls.Add(button_stop);
            resources.ApplyResources(button_start, "button_start");
            resources.ApplyResources(button_stop, "button_stop");
            resources.ApplyResources(activityHeader, "activityHeader");
            resources.ApplyResources(this, "$this");
            BackColor = Color.Transparent;
            Controls.Add(panel_activity);
            Controls.Add(activityHeader);
            ResumeLayout(false);
        }

        /// <summary>
        /// One sub-test's row: its name, status text, progress bar and result icon, and the
        /// handlers of that sub-test's events, which change the row on the panel's thread.
        /// </summary>
        private class Row
        {
            public Label name = new Label();
            public RichTextBox status = new RichTextBox();
            public CustomProgressBar bar = new CustomProgressBar();
            public StatusIcon icon = new StatusIcon();
            private Control panel;

            public Row(Control owner, string text)
            {
                panel = owner;
                name.Text = text;
            }

            /// <summary>
            /// Name and status show when the sub-test cannot run, has run or runs; the bar once
            /// it runs, the icon once it stopped.
            /// </summary>
            public void Show(bool can_enable, bool complete, bool is_running, bool is_stopped)
            {
                name.Visible = !can_enable || complete || is_running || is_stopped;
                status.Visible = name.Visible;
                bar.Visible = is_running || is_stopped;
                icon.Visible = is_stopped;
            }

            /// <summary>
            /// Hides the last result and shows the name and status.
            /// </summary>
            public void Reset()
            {
                icon.Visible = false;
                name.Visible = true;
                status.Visible = true;
            }

            public void Started(object sender)
            {
                // Raised on the scan's thread; the row is changed on the panel's.
                if (panel.InvokeRequired)
                {
                    panel.Invoke(new ToolboxFunction.StartedHandler(Started), sender);
                    return;
                }
                icon.Visible = false;
                status.Visible = true;
            }

            public void Stopped(object sender, bool is_passing, bool is_failing, bool is_dropped)
            {
                if (panel.InvokeRequired)
                {
                    panel.Invoke(new ToolboxFunction.StoppedHandler(Stopped), sender, is_passing, is_failing, is_dropped);
                    return;
                }
                icon.Visible = true;
            }

            /// <summary>
            /// result 1: red text and the failed icon; 0: green text and the passed icon; else
            /// blue text, no icon.
            /// </summary>
            public void Status(int code, int result)
            {
                if (panel.InvokeRequired)
                {
                    panel.Invoke(new ToolboxFunction.StatusHandler(Status), code, result);
                    return;
                }
                status.Text = StatusParser.ParseStatus(code);
                icon.Visible = result == 0 || result == 1;
                icon.Passed = result == 0;
                status.ForeColor = Color.Blue;
                // A result shows in the icon's colour.
                if (icon.Visible)
                {
                    status.ForeColor = icon.Passed ? Color.Green : Color.Red;
                }
            }
        }
    }
}
