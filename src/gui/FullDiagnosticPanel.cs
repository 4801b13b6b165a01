/*
 * Shows and drives a two-part diagnostic (a read scan and a data integrity test) for one drive,
 * and keeps the controls in step with a ToolboxFunction_Diagnostic_Full object. The main
 * constructor fills the text from resources, sizes the header and subscribes to the diagnostic's
 * start, stop, status and progress events. InitializeGUI then sets buttons and visibility from the
 * diagnostic's current state, and the event handlers keep updating them as work proceeds on other
 * threads, switching to the UI thread with Invoke where they check for it. Clear must run before
 * the panel is dropped, because it removes every subscription; Dispose calls it through
 * DisposeControls.
 */
#pragma warning disable 1591

namespace gui
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using controls;

    public class FullDiagnosticPanel : UserControl
    {
        /// <summary>
        /// The diagnostic being shown. It is set only by the main constructor and set to null by
        /// Clear, so a null here means either the designer constructor was used or the panel has
        /// been cleared.
        /// </summary>
        private ToolboxFunction_Diagnostic_Full diagnostic;
        private controls.StatusIcon image_data_integrity;
        private controls.StatusIcon image_read_scan;
        /// <summary>
        /// Public because the constructor, and possibly callers, reach into its inner panels,
        /// picture and label directly.
        /// </summary>
        public controls.ActivityHeader activityHeader;
        private System.Windows.Forms.Panel panel_activity;
        private System.Windows.Forms.RichTextBox label_description;
        private System.Windows.Forms.Label text_ReadScan;
        private System.Windows.Forms.Label text_DataIntegrity;
        private controls.CustomProgressBar progressBar_ReadScan;
        private controls.CustomProgressBar progressBar_DataIntegrity;
        private System.Windows.Forms.RichTextBox label_read_scan_status;
        private System.Windows.Forms.RichTextBox label_data_integrity_status;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox text_other_running;
        private controls.CustomTableLayoutPanel table_buttons;
        private controls.CustomFlowLayoutPanel flow_buttons;
        private controls.Button_Activity button_start;
        private controls.Button_Activity button_stop;

        /// <summary>
        /// Precondition: diagnostic_ must not be null, since its events are subscribed and
        /// InitializeGUI reads it before anything else. The running flag means another diagnostic
        /// is already in progress.
        /// </summary>
        public FullDiagnosticPanel(ToolboxFunction_Diagnostic_Full diagnostic_, bool running, Image image_drive, string image_text, string drive_text, int width, int top_height, int bottom_height)
        {
            //
            // Necessary for Windows Forms Designer support
            //
            bool constructed = false;
            // If anything below throws, the finally block disposes the half-built control, which
            // removes the subscriptions made before the failure.
            try
            {
                // The controls must exist before any of the text or size assignments below touch
                // them.
                InitializeComponent();

                //Set the text for each component
                ResourceManager resources_radio_diagnostics = new ResourceManager("gui.DiagnosticText", typeof(FullDiagnosticPanel).Assembly);
                // Shared strings, such as the notice about another test running, come from a
                // separate resource set from the diagnostic-specific strings.
                ResourceManager resources_shared = new ResourceManager("gui.SharedText", typeof(FullDiagnosticPanel).Assembly);
                activityHeader.HeaderText = resources_radio_diagnostics.GetString("Header_Full");
                activityHeader.HomeTooltip = resources_radio_diagnostics.GetString("Close_Tooltip");
                label_description.Text = resources_radio_diagnostics.GetString("Description_Full");
                button_start.Text = resources_radio_diagnostics.GetString("Button_Start");
                button_stop.Text = resources_radio_diagnostics.GetString("Button_Stop");
                text_ReadScan.Text = resources_radio_diagnostics.GetString("Read Scan");
                text_DataIntegrity.Text = resources_radio_diagnostics.GetString("Data Integrity");
                text_other_running.Text = resources_shared.GetString("Other_Running");
                // The casts mean Dispose is called only if the resource manager type implements
                // IDisposable; otherwise the managers are simply dropped.
                IDisposable disposable_diagnostics = resources_radio_diagnostics as IDisposable;
                if (disposable_diagnostics != null)
                    disposable_diagnostics.Dispose();
                IDisposable disposable_shared = resources_shared as IDisposable;
                if (disposable_shared != null)
                    disposable_shared.Dispose();

                //////V.  SET SIZE AND IMAGES
                this.Size = new Size(width, top_height + bottom_height);
                // The panel height is the sum of the two header sections, for example 100 + 342
                // gives 442 for the whole control.
                activityHeader.panel_bottom.Height = bottom_height;
                activityHeader.panel_top.Height = top_height;
                activityHeader.picture_drive.BackgroundImage = image_drive;
                activityHeader.label_drive.Text = image_text;
                activityHeader.DriveName = drive_text;

                //////VI.  TOOLBOXFUNCTION CONSTRUCTOR
                diagnostic = diagnostic_;
                diagnostic.Started += enabled;
                diagnostic.Stopped += completed;
                diagnostic.ReadScan_Started += function_enabled_ReadScan;
                diagnostic.ReadScan_Stopped += function_completed_ReadScan;
                diagnostic.DataIntegrity_Started += function_enabled_DataIntegrity;
                diagnostic.DataIntegrity_Stopped += function_completed_DataIntegrity;
                // The two progress events are static, so this handler receives progress from every
                // diagnostic instance, and the static event keeps this panel reachable until Clear
                // removes the handler.
                ToolboxFunction_Diagnostic_Full.ReadScan_Progress += progress_ReadScan;
                diagnostic.ReadScan_Status += status_ReadScan;
                ToolboxFunction_Diagnostic_Full.DataIntegrity_Progress += progress_DataIntegrity;
                diagnostic.DataIntegrity_Status += status_DataIntegrity;

                // Runs only after all subscriptions exist, so no state change is missed between
                // reading the state and listening for changes.
                InitializeGUI(running);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Dispose(true);
            }
        }

        /// <summary>
        /// Used by the Windows Forms Designer; no diagnostic is attached, so InitializeGUI, which
        /// needs one, must not be called on a panel built this way.
        /// </summary>
        public FullDiagnosticPanel()
        {
            //
            // Necessary for Windows Forms Designer support
            //
            bool constructed = false;
            try
            {
                InitializeComponent();
                constructed = true;
            }
            finally
            {
                // Goes straight to the base Dispose, skipping DisposeControls, since nothing has
                // been subscribed.
                if (!constructed)
                    base.Dispose(true);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////
        //I.  INITIALIZE GUI
        public void InitializeGUI(bool running)
        {
            // Start is offered only if at least one of the two tests can run, and only when no
            // other diagnostic is busy; Stop starts off and is turned on below only if this
            // diagnostic is running.
            if (diagnostic.CanEnable_ReadScan() == true || diagnostic.CanEnable_DataIntegrity() == true)
            {
                button_start.Enabled = !running;
                button_stop.Enabled = false;
            }
            else
            {
                button_start.Enabled = false;
				button_stop.Enabled = false;
            }
            // A test that cannot be enabled still shows its name and status line. This method only
            // ever turns status controls on, so calling it again never hides what is already
            // shown.
            if (diagnostic.CanEnable_ReadScan() == false)
            {
                text_ReadScan.Visible = true;
                label_read_scan_status.Visible = true;
            }
            if (diagnostic.CanEnable_DataIntegrity() == false)
            {
                text_DataIntegrity.Visible = true;
                label_data_integrity_status.Visible = true;
            }

            //If this diagnostic is already running, disable
            if (diagnostic.IsRunning() == true)
            {
                button_start.Enabled = false;
                button_stop.Enabled = true;

                //Hide the other text
                text_other_running.Visible = false;
                text_other_running.SendToBack();
            }
            //Another diagnostic is running, disable this diagnostic
            else if (running == true && (diagnostic.CanEnable_ReadScan() == true || diagnostic.CanEnable_DataIntegrity() == true))
            {
                //Show the other text
                text_other_running.BringToFront();
                text_other_running.Visible = true;
            }
            else
            {
                //Hide the other text
                text_other_running.Visible = false;
                text_other_running.SendToBack();
            }

            // After a finished run both status lines are shown, and the progress bar and result
            // icon only for the parts that reached a stopped state.
            if (diagnostic.IsComplete() == true)
            {
                button_start.Enabled = !running;
                button_stop.Enabled = false;

				text_ReadScan.Visible = true;
				label_read_scan_status.Visible = true;
                text_DataIntegrity.Visible = true;
                label_data_integrity_status.Visible = true;
                if (diagnostic.IsStopped_ReadScan() == true)
                {
                    progressBar_ReadScan.Visible = true;
                    image_read_scan.Visible = true;
                }
                if (diagnostic.IsStopped_DataIntegrity() == true)
                {
                    progressBar_DataIntegrity.Visible = true;
                    image_data_integrity.Visible = true;
                }
            }
            else
            {
                // Part-way through a run, a test's row appears once that test has started or
                // stopped; its icon appears only after it has stopped.
                if (diagnostic.IsRunning_ReadScan() == true || diagnostic.IsStopped_ReadScan() == true)
                {
                    text_ReadScan.Visible = true;
                    label_read_scan_status.Visible = true;
                    progressBar_ReadScan.Visible = true;
                    if (diagnostic.IsStopped_ReadScan() == true)
                        image_read_scan.Visible = true;
                }
                if (diagnostic.IsRunning_DataIntegrity() == true || diagnostic.IsStopped_DataIntegrity() == true)
                {
                    text_DataIntegrity.Visible = true;
                    label_data_integrity_status.Visible = true;
                    progressBar_DataIntegrity.Visible = true;
                    if (diagnostic.IsStopped_DataIntegrity() == true)
                        image_data_integrity.Visible = true;
                }
            }

            if (diagnostic != null)
                diagnostic.Update();
        }

        /// <summary>
        /// Called when another diagnostic ends, so this panel is rebuilt as if nothing else were
        /// running; after Clear the null check makes this do nothing.
        /// </summary>
        public void OtherTestFinished()
        {
            if (diagnostic != null)
                InitializeGUI(false);
        }

        /////////////////////////////////////////////////////////////////////////////////
        //III.  GUI FINISHING TOUCHES
        public void Clear()
        {
            // Removes the panel's top-level children from its Controls; the detached controls are
            // disposed one by one in DisposeControls.
            Controls.Clear();

            //////IV.  TOOLBOXFUNCTION CONNECTIONS
            if (diagnostic != null)
            {
                diagnostic.Started -= enabled;
                diagnostic.Stopped -= completed;
                diagnostic.ReadScan_Started -= function_enabled_ReadScan;
                diagnostic.ReadScan_Stopped -= function_completed_ReadScan;
                diagnostic.DataIntegrity_Started -= function_enabled_DataIntegrity;
                diagnostic.DataIntegrity_Stopped -= function_completed_DataIntegrity;
                ToolboxFunction_Diagnostic_Full.ReadScan_Progress -= progress_ReadScan;
                diagnostic.ReadScan_Status -= status_ReadScan;
                ToolboxFunction_Diagnostic_Full.DataIntegrity_Progress -= progress_DataIntegrity;
                diagnostic.DataIntegrity_Status -= status_DataIntegrity;

                // Clearing the field makes the button handlers and OtherTestFinished do nothing
                // after this point, and a second call to Clear skips the unsubscriptions.
                diagnostic = null;
            }
        }

        /// <summary>
        /// Raised with the name of the help page when the header's help button is clicked.
        /// </summary>
        public delegate void ShowHelpHandler(string url);
        public event ShowHelpHandler ShowHelp;


        /////////////////////////////////////////////////////////////////////////////////
        //IV.  TOOL BOX FUNCTION OBJECT

        //**********************************************
        //START and END
        private void enabled(object sender)
        {
            // Checked on the panel itself: a hidden child that was never drawn has no window and
            // answers false on any thread. Invoke blocks the worker until the handler has run.
            if (InvokeRequired)
            {
                SetFunctionCallback d = new SetFunctionCallback(enabled);
                Invoke(d, new object[] { sender });
            }
            else
            {
                // Each progress bar is shown only for a test that can run; both test names are
                // shown either way.
                if (diagnostic.CanEnable_ReadScan())
                {
                    progressBar_ReadScan.Visible = true;
                }
                if (diagnostic.CanEnable_DataIntegrity())
                {
                    progressBar_DataIntegrity.Visible = true;
                }
                text_ReadScan.Visible = true;
                text_DataIntegrity.Visible = true;
            }
        }

        /// <summary>
        /// The three outcome flags are ignored here; the result icons and colours are set by the
        /// status handlers instead.
        /// </summary>
        private void completed(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            // Invoking through button_start reaches the same UI thread that owns the whole panel,
            // since all of its controls are created in InitializeComponent.
            if (button_start.InvokeRequired)
            {
                SetCompletionCallback d = new SetCompletionCallback(completed);
                button_start.Invoke(d, new object[] { sender, is_passing, is_failing, is_dropped });
            }
            else
            {
				// When the whole diagnostic stops, Start is enabled again and Stop disabled,
				// whatever state InitializeGUI last set.
				button_start.Enabled = true;
                button_stop.Enabled = false;
            }
        }

        //**********************************************
        //READ SCAN
        private void function_enabled_ReadScan(object sender)
        {
            if (InvokeRequired)
            {
                SetFunctionCallback d = new SetFunctionCallback(function_enabled_ReadScan);
                Invoke(d, new object[] { sender });
            }
            else
            {
				// A new run hides the previous pass or fail icon until a result comes in.
				image_read_scan.Visible = false;

                //Show the status label
                label_read_scan_status.Visible = true;
            }
        }

        /// <summary>
        /// Makes the read scan icon visible; its pass or fail look comes from the Passed value set
        /// in status_ReadScan.
        /// </summary>
        private void function_completed_ReadScan(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            if (InvokeRequired)
            {
                SetCompletionCallback d = new SetCompletionCallback(function_completed_ReadScan);
                Invoke(d, new object[] { sender, is_passing, is_failing, is_dropped });
            }
            else 
            {
                //Show the pass/fail icon
                image_read_scan.Visible = true;
            }
        }

        //**********************************************
        //DATA INTEGRITY TEST
        private void function_enabled_DataIntegrity(object sender)
        {
            if (InvokeRequired)
            {
                SetFunctionCallback d = new SetFunctionCallback(function_enabled_DataIntegrity);
                Invoke(d, new object[] { sender });
            }
            else
            {
				// Same step as for the read scan: the old result icon goes away when the test
				// restarts.
				image_data_integrity.Visible = false;

                //Show the status label
                label_data_integrity_status.Visible = true;
            }
        }

        /// <summary>
        /// Mirrors function_completed_ReadScan for the data integrity icon.
        /// </summary>
        private void function_completed_DataIntegrity(object sender, bool is_passing, bool is_failing, bool is_dropped)
        {
            if (InvokeRequired)
            {
                SetCompletionCallback d = new SetCompletionCallback(function_completed_DataIntegrity);
                Invoke(d, new object[] { sender, is_passing, is_failing, is_dropped });
            }
            else
            {
                //Show the pass/fail icon
                image_data_integrity.Visible = true;
            }
        }


        //**********************************************
        //READ SCAN
        private void progress_ReadScan(int progress)
        {
            // No InvokeRequired check is made here: the bar's Percent hands itself to the UI thread.
            progressBar_ReadScan.Percent = progress;
        }

        //**********************************************
        //DATA INTEGRITY TEST
        private void progress_DataIntegrity(int progress)
        {
            // Static-event handler like progress_ReadScan, relying on the bar's Percent setter in
            // the same way.
            progressBar_DataIntegrity.Percent = progress;
        }

        //**********************************************
        //REPORT
        private void status_ReadScan(int status, int result)
        {
            if (label_data_integrity_status.InvokeRequired)
            {
                SetStatusCallback d = new SetStatusCallback(status_ReadScan);
                // The Invoke re-enters this same method on the UI thread with the same status and
                // result.
                label_read_scan_status.Invoke(d, new object[] { status, result });
            }
            else
            {
                // The status code is turned into display text by StatusParser before the result
                // code decides icon and colour.
                label_read_scan_status.Text = StatusParser.ParseStatus(status);

                //Failed
                if (result == 1)
                {
                    //Show the icon
                    image_read_scan.Visible = true;
                    // Passed is set after Visible, so the icon switches to the failing look as it
                    // appears.
                    image_read_scan.Passed = false;

                    //Set the test result color
                    label_read_scan_status.ForeColor = Color.Red;
                }
                else if (result == 0)
                {
                    //Show the icon
                    image_read_scan.Visible = true;
                    image_read_scan.Passed = true;

                    //Set the test result color
                    label_read_scan_status.ForeColor = Color.Green;
                }
                //In Progress
                else
                {
                    //Hide the icon
                    image_read_scan.Visible = false;

                    //Set the test result color
                    label_read_scan_status.ForeColor = Color.Blue;
                }
            }
        }
        /// <summary>
        /// Same mapping as status_ReadScan, applied to the data integrity label and icon.
        /// </summary>
        private void status_DataIntegrity(int status, int result)
        {
            if (label_data_integrity_status.InvokeRequired)
            {
                SetStatusCallback d = new SetStatusCallback(status_DataIntegrity);
                label_data_integrity_status.Invoke(d, new object[] { status, result });
            }
            else
            {
                // Text is always replaced, even for in-progress codes, so the label shows the
                // latest reported status.
                label_data_integrity_status.Text = StatusParser.ParseStatus(status);

                //Failed
                if (result == 1)
                {
                    //Show the icon
                    image_data_integrity.Visible = true;
                    image_data_integrity.Passed = false;

                    //Set the test result color
                    label_data_integrity_status.ForeColor = Color.Red;
                }
                else if (result == 0)
                {
                    //Show the icon
                    image_data_integrity.Visible = true;
                    image_data_integrity.Passed = true;

                    //Set the test result color
                    label_data_integrity_status.ForeColor = Color.Green;
                }
                //In Progress
                else
                {
                    //Hide the icon
                    image_data_integrity.Visible = false;

                    //Set the test result color
                    label_data_integrity_status.ForeColor = Color.Blue;
                }
            }
        }

        //**********************************************
        //DELEGATES FOR EVENT LISTENERS ON THREADS
        private delegate void SetCompletionCallback(object sender, bool is_passing, bool is_failing, bool is_dropped);
        /// <summary>
        /// Each callback delegate has the same signature as the handlers that use it, so a handler
        /// can wrap itself and be re-run through Invoke with its own arguments.
        /// </summary>
        private delegate void SetFunctionCallback(object sender);
        private delegate void SetStatusCallback(int status, int result);

        /////////////////////////////////////////////////////////////////////////////////
        //V.  DYNAMIC OBJECTS

        #region Protected Region; Do Not Modify
        protected void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullDiagnosticPanel));
            this.panel_activity = new System.Windows.Forms.Panel();
            this.label_description = new System.Windows.Forms.RichTextBox();
            this.text_ReadScan = new System.Windows.Forms.Label();
            this.text_DataIntegrity = new System.Windows.Forms.Label();
            this.label_read_scan_status = new System.Windows.Forms.RichTextBox();
            this.label_data_integrity_status = new System.Windows.Forms.RichTextBox();
            this.text_other_running = new System.Windows.Forms.RichTextBox();
            this.table_buttons = new controls.CustomTableLayoutPanel();
            this.flow_buttons = new controls.CustomFlowLayoutPanel();
            this.button_start = new controls.Button_Activity();
            this.button_stop = new controls.Button_Activity();
            this.image_data_integrity = new controls.StatusIcon();
            this.image_read_scan = new controls.StatusIcon();
            this.progressBar_ReadScan = new controls.CustomProgressBar();
            this.progressBar_DataIntegrity = new controls.CustomProgressBar();
            this.activityHeader = new controls.ActivityHeader();
            this.panel_activity.SuspendLayout();
            this.table_buttons.SuspendLayout();
            this.flow_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_activity
            // 
            resources.ApplyResources(this.panel_activity, "panel_activity");
            this.panel_activity.BackColor = System.Drawing.Color.White;
            this.panel_activity.Controls.Add(this.table_buttons);
            this.panel_activity.Controls.Add(this.image_data_integrity);
            this.panel_activity.Controls.Add(this.image_read_scan);
            this.panel_activity.Controls.Add(this.label_description);
            this.panel_activity.Controls.Add(this.text_ReadScan);
            this.panel_activity.Controls.Add(this.text_DataIntegrity);
            this.panel_activity.Controls.Add(this.progressBar_ReadScan);
            this.panel_activity.Controls.Add(this.progressBar_DataIntegrity);
            this.panel_activity.Controls.Add(this.label_read_scan_status);
            this.panel_activity.Controls.Add(this.label_data_integrity_status);
            this.panel_activity.Controls.Add(this.text_other_running);
            this.panel_activity.Name = "panel_activity";
            // 
            // label_description
            // 
            resources.ApplyResources(this.label_description, "label_description");
            this.label_description.BackColor = System.Drawing.Color.White;
            this.label_description.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label_description.ForeColor = System.Drawing.Color.Black;
            this.label_description.MinimumSize = new System.Drawing.Size(518, 108);
            this.label_description.Name = "label_description";
            this.label_description.ReadOnly = true;
            // 
            // text_ReadScan
            // 
            resources.ApplyResources(this.text_ReadScan, "text_ReadScan");
            this.text_ReadScan.BackColor = System.Drawing.Color.White;
            this.text_ReadScan.ForeColor = System.Drawing.Color.Black;
            this.text_ReadScan.Name = "text_ReadScan";
            // 
            // text_DataIntegrity
            // 
            resources.ApplyResources(this.text_DataIntegrity, "text_DataIntegrity");
            this.text_DataIntegrity.BackColor = System.Drawing.Color.White;
            this.text_DataIntegrity.ForeColor = System.Drawing.Color.Black;
            this.text_DataIntegrity.Name = "text_DataIntegrity";
            // 
            // label_read_scan_status
            // 
            resources.ApplyResources(this.label_read_scan_status, "label_read_scan_status");
            this.label_read_scan_status.BackColor = System.Drawing.Color.White;
            this.label_read_scan_status.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label_read_scan_status.Name = "label_read_scan_status";
            this.label_read_scan_status.ReadOnly = true;
            // 
            // label_data_integrity_status
            // 
            resources.ApplyResources(this.label_data_integrity_status, "label_data_integrity_status");
            this.label_data_integrity_status.BackColor = System.Drawing.Color.White;
            this.label_data_integrity_status.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label_data_integrity_status.Name = "label_data_integrity_status";
            this.label_data_integrity_status.ReadOnly = true;
            // 
            // text_other_running
            // 
            resources.ApplyResources(this.text_other_running, "text_other_running");
            this.text_other_running.BackColor = System.Drawing.Color.White;
            this.text_other_running.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.text_other_running.ForeColor = System.Drawing.Color.Blue;
            this.text_other_running.MinimumSize = new System.Drawing.Size(512, 147);
            this.text_other_running.Name = "text_other_running";
            // 
            // table_buttons
            // 
            resources.ApplyResources(this.table_buttons, "table_buttons");
            this.table_buttons.Controls.Add(this.flow_buttons, 1, 0);
            this.table_buttons.MinimumSize = new System.Drawing.Size(512, 29);
            this.table_buttons.Name = "table_buttons";
            // 
            // flow_buttons
            // 
            resources.ApplyResources(this.flow_buttons, "flow_buttons");
            this.flow_buttons.Controls.Add(this.button_start);
            this.flow_buttons.Controls.Add(this.button_stop);
            this.flow_buttons.Name = "flow_buttons";
            // 
            // button_start
            // 
            resources.ApplyResources(this.button_start, "button_start");
            this.button_start.BackColor = System.Drawing.Color.White;
            this.button_start.CanActive = false;
            this.button_start.FlatAppearance.BorderSize = 0;
            this.button_start.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_start.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_start.MaximumSize = new System.Drawing.Size(170, 200);
            this.button_start.MinimumSize = new System.Drawing.Size(85, 29);
            this.button_start.Name = "button_start";
            this.button_start.Selected = false;
            this.button_start.UseMnemonic = false;
            this.button_start.UseVisualStyleBackColor = false;
            this.button_start.Clicked += new controls.ImageButton.ClickedHandler(this.button_start_Clicked);
            // 
            // button_stop
            // 
            resources.ApplyResources(this.button_stop, "button_stop");
            this.button_stop.BackColor = System.Drawing.Color.White;
            this.button_stop.CanActive = false;
            this.button_stop.FlatAppearance.BorderSize = 0;
            this.button_stop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_stop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_stop.MaximumSize = new System.Drawing.Size(170, 200);
            this.button_stop.MinimumSize = new System.Drawing.Size(85, 29);
            this.button_stop.Name = "button_stop";
            this.button_stop.Selected = false;
            this.button_stop.UseMnemonic = false;
            this.button_stop.UseVisualStyleBackColor = false;
            this.button_stop.Clicked += new controls.ImageButton.ClickedHandler(this.button_stop_Clicked);
            // 
            // image_data_integrity
            // 
            resources.ApplyResources(this.image_data_integrity, "image_data_integrity");
            this.image_data_integrity.BackColor = System.Drawing.Color.White;
            this.image_data_integrity.Name = "image_data_integrity";
            this.image_data_integrity.Passed = false;
            // 
            // image_read_scan
            // 
            resources.ApplyResources(this.image_read_scan, "image_read_scan");
            this.image_read_scan.BackColor = System.Drawing.Color.White;
            this.image_read_scan.Name = "image_read_scan";
            this.image_read_scan.Passed = false;
            // 
            // progressBar_ReadScan
            // 
            resources.ApplyResources(this.progressBar_ReadScan, "progressBar_ReadScan");
            this.progressBar_ReadScan.BackColor = System.Drawing.Color.White;
            this.progressBar_ReadScan.Name = "progressBar_ReadScan";
            this.progressBar_ReadScan.Percent = 0;
            // 
            // progressBar_DataIntegrity
            // 
            resources.ApplyResources(this.progressBar_DataIntegrity, "progressBar_DataIntegrity");
            this.progressBar_DataIntegrity.BackColor = System.Drawing.Color.White;
            this.progressBar_DataIntegrity.Name = "progressBar_DataIntegrity";
            this.progressBar_DataIntegrity.Percent = 0;
            // 
            // activityHeader
            // 
            resources.ApplyResources(this.activityHeader, "activityHeader");
            this.activityHeader.BackColor = System.Drawing.Color.Transparent;
            this.activityHeader.BackTooltip = "";
            this.activityHeader.DriveName = "";
            this.activityHeader.HeaderText = "";
            this.activityHeader.HideBack = true;
            this.activityHeader.HideLabel = false;
            this.activityHeader.HomeTooltip = "";
            this.activityHeader.MinimumSize = new System.Drawing.Size(534, 442);
            this.activityHeader.Name = "activityHeader";
            this.activityHeader.HelpClicked += new controls.ActivityHeader.HelpClickedHandler(this.activityHeader_HelpClicked);
            // 
            // FullDiagnosticPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel_activity);
            this.Controls.Add(this.activityHeader);
            this.DoubleBuffered = true;
            this.Name = "FullDiagnosticPanel";
            this.panel_activity.ResumeLayout(false);
            this.panel_activity.PerformLayout();
            this.table_buttons.ResumeLayout(false);
            this.table_buttons.PerformLayout();
            this.flow_buttons.ResumeLayout(false);
            this.flow_buttons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Sets up the controls for a fresh run first, then calls Execute; with no diagnostic
        /// attached a click does nothing.
        /// </summary>
        private void button_start_Clicked(controls.ImageButton e)
        {
            if (diagnostic != null)
            {
                //Disable the start button and enable the stop button
                button_start.Enabled = false;
                button_stop.Enabled = true;

                //Hide the icons
                image_read_scan.Visible = false;
                image_data_integrity.Visible = false;

                //Show the status label
                label_read_scan_status.Visible = true;
                label_data_integrity_status.Visible = true;

                text_ReadScan.Visible = true;
                text_DataIntegrity.Visible = true;

                // The Started and status events raised by Execute then move the display on from
                // this initial state.
                diagnostic.Execute();
            }
        }

        /// <summary>
        /// Stop is only requested here; the buttons change later when the diagnostic raises its
        /// Stopped event and completed runs.
        /// </summary>
        private void button_stop_Clicked(controls.ImageButton e)
        {
            // The field is copied once, so the null check and the Stop call use the same reference
            // even if Clear sets the field to null in between.
            ToolboxFunction_Diagnostic_Full running_diagnostic = this.diagnostic;
            if (running_diagnostic != null)
            {
                running_diagnostic.Stop();
            }
        }

        /// <summary>
        /// The handler is copied to a local so a listener that unsubscribes between the check and
        /// the call cannot cause a null call.
        /// </summary>
        private void activityHeader_HelpClicked()
        {
            ShowHelpHandler handler = ShowHelp;
            if (handler != null)
                handler("Full_Diagnostic.htm");
        }

        /// <summary>
        /// Clear comes first so subscriptions are dropped before any control is disposed, and
        /// because it detaches the top-level controls the base Dispose would no longer reach them,
        /// so each is disposed here.
        /// </summary>
        private void DisposeControls()
        {
            Clear();
            // The null checks cover a constructor that failed part-way through
            // InitializeComponent, where later fields were never assigned.
            if (image_read_scan != null)
                image_read_scan.Dispose();
            if (image_data_integrity != null)
                image_data_integrity.Dispose();
            if (text_DataIntegrity != null)
                text_DataIntegrity.Dispose();
            if (text_ReadScan != null)
                text_ReadScan.Dispose();
            if (label_description != null)
                label_description.Dispose();
            if (label_read_scan_status != null)
                label_read_scan_status.Dispose();
            if (label_data_integrity_status != null)
                label_data_integrity_status.Dispose();
            if (progressBar_ReadScan != null)
                progressBar_ReadScan.Dispose();
            if (progressBar_DataIntegrity != null)
                progressBar_DataIntegrity.Dispose();
            if (button_start != null)
                button_start.Dispose();
            if (button_stop != null)
                button_stop.Dispose();
            if (activityHeader != null)
                activityHeader.Dispose();
            // Disposing panel_activity also reaches the children still in its own Controls; the
            // ones disposed just above are already disposed by then.
            if (panel_activity != null)
                panel_activity.Dispose();
            if (text_other_running != null)
                text_other_running.Dispose();
            if (flow_buttons != null)
                flow_buttons.Dispose();
            if (table_buttons != null)
                table_buttons.Dispose();
            if (components != null)
                components.Dispose();
        }

        /// <summary>
        /// With disposing false only the base is called, and none of the managed child controls or
        /// the diagnostic is touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeControls();
                }
                finally
                {
                    // In a finally so the base control is still disposed if disposing a child
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
