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
        private Label text_ReadScan = new Label();
        private Label text_DataIntegrity = new Label();
        private RichTextBox label_read_scan_status = new RichTextBox();
        private RichTextBox label_data_integrity_status = new RichTextBox();
        private RichTextBox text_other_running = new RichTextBox();
        private StatusIcon image_read_scan = new StatusIcon();
        private StatusIcon image_data_integrity = new StatusIcon();
        private CustomProgressBar progressBar_ReadScan = new CustomProgressBar();
        private CustomProgressBar progressBar_DataIntegrity = new CustomProgressBar();
        private CustomTableLayoutPanel table_buttons = new CustomTableLayoutPanel();
        private CustomFlowLayoutPanel flow_buttons = new CustomFlowLayoutPanel();
        private Button_Activity button_start = new Button_Activity();
        private Button_Activity button_stop = new Button_Activity();
        private IDiagnosticScan diagnostic;

        public delegate void ShowHelpHandler(string url);
        public event ShowHelpHandler ShowHelp;

        public DiagnosticPanel(IDiagnosticScan diagnosticScan, bool running, Image image_drive, string image_text, string drive_text, int width, int top_height, int bottom_height)
        {
            InitializeComponent();
            ResourceManager diagnostic_text = new ResourceManager("gui.DiagnosticText", typeof(DiagnosticPanel).Assembly);
            activityHeader.HomeTooltip = diagnostic_text.GetString("Close_Tooltip");
            button_start.Text = diagnostic_text.GetString("Button_Start");
            button_stop.Text = diagnostic_text.GetString("Button_Stop");
            text_ReadScan.Text = diagnostic_text.GetString("Read Scan");
            text_DataIntegrity.Text = diagnostic_text.GetString("Data Integrity");
            text_other_running.Text = new ResourceManager("gui.SharedText", typeof(DiagnosticPanel).Assembly).GetString("Other_Running");
            Size = new Size(width, top_height + bottom_height);
            activityHeader.panel_bottom.Height = bottom_height;
            activityHeader.panel_top.Height = top_height;
            activityHeader.picture_drive.BackgroundImage = image_drive;
            activityHeader.label_drive.Text = image_text;
            activityHeader.DriveName = drive_text;
            activityHeader.HelpClicked += delegate { if (ShowHelp != null) ShowHelp(help_page); };
            button_start.Clicked += delegate { if (diagnostic != null) { SetRows(); diagnostic.Execute(); } };
            button_stop.Clicked += delegate { if (diagnostic != null) diagnostic.Stop(); };
            diagnostic = diagnosticScan;
            diagnostic.Started += Started;
            diagnostic.Stopped += Stopped;
            diagnostic.ReadScan_Started += ReadScan_Started;
            diagnostic.ReadScan_Stopped += ReadScan_Stopped;
            diagnostic.ReadScan_Status += ReadScan_Status;
            diagnostic.ReadScanProgress += ReadScan_Progress;
            diagnostic.DataIntegrity_Started += DataIntegrity_Started;
            diagnostic.DataIntegrity_Stopped += DataIntegrity_Stopped;
            diagnostic.DataIntegrity_Status += DataIntegrity_Status;
            diagnostic.DataIntegrityProgress += DataIntegrity_Progress;
        }

        /// <summary>
        /// Shows the state of the diagnostic: rows that cannot run, or have run, show their
        /// status; Start is offered when this one can run and no other test runs.
        /// </summary>
        public void InitializeGUI(bool running)
        {
            bool can_run = diagnostic.CanEnable_ReadScan() || diagnostic.CanEnable_DataIntegrity();
            button_start.Enabled = can_run && !running && !diagnostic.IsRunning();
            button_stop.Enabled = diagnostic.IsRunning();
            text_other_running.Visible = running && can_run && !diagnostic.IsRunning();
            if (text_other_running.Visible)
                text_other_running.BringToFront();
            else
                text_other_running.SendToBack();
            bool complete = diagnostic.IsComplete();
            ShowRow(text_ReadScan, label_read_scan_status, progressBar_ReadScan, image_read_scan, diagnostic.CanEnable_ReadScan(), complete, diagnostic.IsRunning_ReadScan(), diagnostic.IsStopped_ReadScan());
            ShowRow(text_DataIntegrity, label_data_integrity_status, progressBar_DataIntegrity, image_data_integrity, diagnostic.CanEnable_DataIntegrity(), complete, diagnostic.IsRunning_DataIntegrity(), diagnostic.IsStopped_DataIntegrity());
            diagnostic.Update();
        }

        /// <summary>
        /// Rebuilds the state once another test has ended.
        /// </summary>
        public void OtherTestFinished()
        {
            if (diagnostic != null)
                InitializeGUI(false);
        }

        /// <summary>
        /// Unhooks the diagnostic's events; the panel then ignores Start and Stop.
        /// </summary>
        public void Clear()
        {
            if (diagnostic == null)
                return;
            diagnostic.Started -= Started;
            diagnostic.Stopped -= Stopped;
            diagnostic.ReadScan_Started -= ReadScan_Started;
            diagnostic.ReadScan_Stopped -= ReadScan_Stopped;
            diagnostic.ReadScan_Status -= ReadScan_Status;
            diagnostic.ReadScanProgress -= ReadScan_Progress;
            diagnostic.DataIntegrity_Started -= DataIntegrity_Started;
            diagnostic.DataIntegrity_Stopped -= DataIntegrity_Stopped;
            diagnostic.DataIntegrity_Status -= DataIntegrity_Status;
            diagnostic.DataIntegrityProgress -= DataIntegrity_Progress;
            diagnostic = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Clear();
            base.Dispose(disposing);
        }

        private static void ShowRow(Label name, RichTextBox status, CustomProgressBar bar, StatusIcon icon, bool can_enable, bool complete, bool is_running, bool is_stopped)
        {
            name.Visible = status.Visible = !can_enable || complete || is_running || is_stopped;
            bar.Visible = is_running || is_stopped;
            icon.Visible = is_stopped;
        }

        private void SetRows()
        {
            button_start.Enabled = false;
            button_stop.Enabled = true;
            image_read_scan.Visible = image_data_integrity.Visible = false;
            text_ReadScan.Visible = text_DataIntegrity.Visible = true;
            label_read_scan_status.Visible = label_data_integrity_status.Visible = true;
        }

        /// <summary>
        /// Runs the call on the panel's thread, waiting for it.
        /// </summary>
        private void OnUI(MethodInvoker call)
        {
            if (InvokeRequired)
                Invoke(call);
            else
                call();
        }

        /// <summary>
        /// result 1: red text and the failed icon; 0: green text and the passed icon; else blue
        /// text, no icon.
        /// </summary>
        private static void ShowStatus(RichTextBox label, StatusIcon icon, int status, int result)
        {
            label.Text = StatusParser.ParseStatus(status);
            icon.Visible = result == 0 || result == 1;
            icon.Passed = result == 0;
            label.ForeColor = result == 1 ? Color.Red : (result == 0 ? Color.Green : Color.Blue);
        }

        private void Started(object sender)
        {
            OnUI(delegate
            {
                progressBar_ReadScan.Visible = diagnostic.CanEnable_ReadScan();
                progressBar_DataIntegrity.Visible = diagnostic.CanEnable_DataIntegrity();
                text_ReadScan.Visible = text_DataIntegrity.Visible = true;
            });
        }

        private void Stopped(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            OnUI(delegate { button_start.Enabled = true; button_stop.Enabled = false; });
        }

        private void ReadScan_Started(object sender)
        {
            OnUI(delegate { image_read_scan.Visible = false; label_read_scan_status.Visible = true; });
        }

        private void ReadScan_Stopped(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            OnUI(delegate { image_read_scan.Visible = true; });
        }

        private void ReadScan_Status(int status, int result)
        {
            OnUI(delegate { ShowStatus(label_read_scan_status, image_read_scan, status, result); });
        }

        private void ReadScan_Progress(int progress)
        {
            progressBar_ReadScan.Percent = progress;
        }

        private void DataIntegrity_Started(object sender)
        {
            OnUI(delegate { image_data_integrity.Visible = false; label_data_integrity_status.Visible = true; });
        }

        private void DataIntegrity_Stopped(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            OnUI(delegate { image_data_integrity.Visible = true; });
        }

        private void DataIntegrity_Status(int status, int result)
        {
            OnUI(delegate { ShowStatus(label_data_integrity_status, image_data_integrity, status, result); });
        }

        private void DataIntegrity_Progress(int progress)
        {
            progressBar_DataIntegrity.Percent = progress;
        }

        /// <summary>
        /// Names the controls as FastDiagnosticPanel does and applies its layout resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FastDiagnosticPanel));
            SuspendLayout();
            resources.ApplyResources(panel_activity, "panel_activity");
            panel_activity.BackColor = Color.White;
            Control[] rows = { table_buttons, label_data_integrity_status, label_read_scan_status, label_description, image_data_integrity, image_read_scan, text_ReadScan, text_DataIntegrity, progressBar_ReadScan, progressBar_DataIntegrity, text_other_running };
            string[] names = { "table_buttons", "label_data_integrity_status", "label_read_scan_status", "label_description", "image_data_integrity", "image_read_scan", "text_ReadScan", "text_DataIntegrity", "progressBar_ReadScan", "progressBar_DataIntegrity", "text_other_running" };
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].BackColor = Color.White;
                resources.ApplyResources(rows[i], names[i]);
                panel_activity.Controls.Add(rows[i]);
            }
            foreach (RichTextBox box in new RichTextBox[] { label_description, label_read_scan_status, label_data_integrity_status, text_other_running })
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
    }
}
