/*
 * A borderless window that draws its own title bar, close, minimize and maximize images, resize
 * grip and a drive picker with a refresh button. Dragging the title bar moves the form and
 * dragging the grip resizes it, with the drag flags set on mouse down and cleared on mouse up.
 * When cbDrive reports that a scan has started, the refresh button is swapped for a progress image
 * and text, and it is restored when the scan ends. Clicking the close image raises ToolboxClose,
 * hides the form and starts a 10 ms timer that closes the form later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

public class MastheadForm : DropShadowForm
{
    private IContainer components;
    public DriveComboBox cbDrive;
    public StyledButton btnRefresh;
    public PictureBox imgClose;
    /// <summary>
    /// Raised from the close-image click and again from the form's Closing event, so a close that
    /// starts at the close image raises it twice; InitializeComponent subscribes
    /// cbDrive.StopScanning to it.
    /// </summary>
    public event EventHandler ToolboxClose;
    public System.Timers.Timer timer;
    /// <summary>
    /// Set false in the constructor; while it is true, CloseToolbox holds off closing until
    /// TimerCount reaches 100.
    /// </summary>
    public bool DiagnosticsRunning;
    public DriveManager Manager;
    public PictureBox progressIndicator;

    protected Label txtVersion;
    protected Label txtSelectDrive;
    protected Label txtRefreshing;

    protected PictureBox imgResize;
    protected PictureBox imgMastheadTitle;
    protected PictureBox imgMastheadLogo;
    protected PictureBox imgMasthead;
    protected PictureBox imgTitleBar;
    protected PictureBox imgMaximize;
    protected PictureBox imgMinimize;
    protected PictureBox imgDivider;
    protected bool isFormResizing_;
    protected bool isFormMoving_;
    protected System.Drawing.Point mouseDownPosition_;

    /// <summary>
    /// Counts CloseToolbox ticks and caps how long closing waits for diagnostics.
    /// </summary>
    private int TimerCount;

    protected void RaiseToolboxClose(object sender, EventArgs e)
    {
        // The delegate is copied to a local first, so a handler removed between the null check and
        // the call cannot cause a null invocation.
        EventHandler handler = ToolboxClose;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    /// <summary>
    /// Frees the container and the closing timer only on an explicit dispose, not when called from
    /// a finalizer.
    /// </summary>
    protected void DisposeObject(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        if (disposing && timer != null)
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// All controls are placed for the 722x562 client size, and their anchors keep the right-hand
    /// controls pinned when the form resizes. The progress image is placed relative to the refresh
    /// button, at (614+25, 202-10) = (639, 192). The refreshing text goes below it, at (614,
    /// 192+30+10) = (614, 232).
    /// </summary>
    protected void InitializeComponent()
    {
        txtVersion = new Label();
        txtSelectDrive = new StyledLabel(ApplicationResources.MastheadForm_Text_SelectDrive);
        txtRefreshing = new StyledLabel(ApplicationResources.MastheadForm_Text_Refreshing);
        imgResize = new PictureBox();
        imgMastheadTitle = new PictureBox();
        imgMastheadLogo = new PictureBox();
        imgMasthead = new PictureBox();
        imgTitleBar = new PictureBox();
        imgClose = new PictureBox();
        imgMaximize = new PictureBox();
        imgMinimize = new PictureBox();
        imgDivider = new PictureBox();
        progressIndicator = new PictureBox();
        cbDrive = new DriveComboBox();
        btnRefresh = new StyledButton80(ApplicationResources.btnRefresh_Text);

        ((ISupportInitialize)imgResize).BeginInit();
        ((ISupportInitialize)imgMastheadTitle).BeginInit();
        ((ISupportInitialize)imgMastheadLogo).BeginInit();
        ((ISupportInitialize)imgMasthead).BeginInit();
        ((ISupportInitialize)imgTitleBar).BeginInit();
        ((ISupportInitialize)imgClose).BeginInit();
        ((ISupportInitialize)imgMaximize).BeginInit();
        ((ISupportInitialize)imgMinimize).BeginInit();
        ((ISupportInitialize)imgDivider).BeginInit();
        ((ISupportInitialize)progressIndicator).BeginInit();
        SuspendLayout();

        imgResize.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        imgResize.BackgroundImage = ApplicationResources.icon_resize;
        imgResize.BackgroundImageLayout = ImageLayout.None;
        imgResize.Cursor = Cursors.SizeNWSE;
        imgResize.Location = new System.Drawing.Point(707, 547);
        imgResize.MaximumSize = new System.Drawing.Size(15, 15);
        imgResize.MinimumSize = new System.Drawing.Size(15, 15);
        imgResize.Name = "imgResize";
        imgResize.Size = new System.Drawing.Size(15, 15);
        imgResize.TabIndex = 9;
        imgResize.TabStop = false;
        imgResize.MouseDown += new MouseEventHandler(this.imgResize_MouseDown);
        imgResize.MouseMove += new MouseEventHandler(this.imgResize_MouseMove);
        imgResize.MouseUp += new MouseEventHandler(this.imgResize_MouseUp);

        imgMastheadTitle.Image = ApplicationResources.masthead_title;
        imgMastheadTitle.Location = new System.Drawing.Point(1, 27);        
        imgMastheadTitle.MaximumSize = new Size(325, 119);
        imgMastheadTitle.MinimumSize = new Size(325, 119);
        imgMastheadTitle.Name = "imgMastheadTitle";
        imgMastheadTitle.Size = new Size(325, 119);
        imgMastheadTitle.TabIndex = 3;
        imgMastheadTitle.TabStop = false;

        imgMastheadLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        imgMastheadLogo.BackgroundImage = ApplicationResources.masthead_logo;
        imgMastheadLogo.BackgroundImageLayout = ImageLayout.None;
        imgMastheadLogo.Location = new System.Drawing.Point(629, 27);
        imgMastheadLogo.Name = "imgMastheadLogo";
        imgMastheadLogo.Size = new Size(92, 119);
        imgMastheadLogo.TabIndex = 1;
        imgMastheadLogo.TabStop = false;

        imgMasthead.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        imgMasthead.BackgroundImage = ApplicationResources.masthead_bg;
        imgMasthead.Location = new System.Drawing.Point(1, 27);
        imgMasthead.Name = "imgMasthead";
        imgMasthead.Size = new Size(632, 119);
        imgMasthead.TabIndex = 0;
        imgMasthead.TabStop = false;

        imgTitleBar.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
        imgTitleBar.BackgroundImage = ApplicationResources.top_bar_bg;
        imgTitleBar.Location = new System.Drawing.Point(1, 1);
        imgTitleBar.Name = "imgTitleBar";
        imgTitleBar.Size = new Size(720, 26);
        imgTitleBar.TabIndex = 10;
        imgTitleBar.TabStop = false;
        imgTitleBar.MouseDown += new MouseEventHandler(this.imgTitleBar_MouseDown);
        imgTitleBar.MouseMove += new MouseEventHandler(this.imgTitleBar_MouseMove);
        imgTitleBar.MouseUp += new MouseEventHandler(this.imgTitleBar_MouseUp);

        imgClose.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
        imgClose.BackColor = System.Drawing.Color.Transparent;
        imgClose.BackgroundImage = ApplicationResources.icon_close;
        imgClose.BackgroundImageLayout = ImageLayout.Center;
        imgClose.Location = new System.Drawing.Point(708, 7);
        imgClose.MaximumSize = new System.Drawing.Size(12, 12);
        imgClose.MinimumSize = new System.Drawing.Size(12, 12);
        imgClose.Name = "imgClose";
        imgClose.Size = new Size(12, 12);
        imgClose.TabIndex = 11;
        imgClose.TabStop = false;
        imgClose.Click += new EventHandler(this.imgClose_Click);
        imgClose.MouseEnter += new EventHandler(Close_MouseEnter);
        imgClose.MouseLeave += new EventHandler(Close_MouseLeave);

        imgMaximize.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
        imgMaximize.BackColor = System.Drawing.Color.Transparent;
        imgMaximize.BackgroundImage = ApplicationResources.icon_maximize;
        imgMaximize.BackgroundImageLayout = ImageLayout.Center;
        imgMaximize.Location = new System.Drawing.Point(692, 7);
        imgMaximize.MaximumSize = new System.Drawing.Size(12, 12);
        imgMaximize.MinimumSize = new System.Drawing.Size(12, 12);
        imgMaximize.Name = "imgMaximize";
        imgMaximize.Size = new Size(12, 12);
        imgMaximize.TabIndex = 12;
        imgMaximize.TabStop = false;
        imgMaximize.Click += new EventHandler(this.imgMaximize_Click);

        imgMinimize.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
        imgMinimize.BackColor = System.Drawing.Color.Transparent;
        imgMinimize.BackgroundImage = ApplicationResources.icon_minimize;
        imgMinimize.BackgroundImageLayout = ImageLayout.Center;
        imgMinimize.Location = new System.Drawing.Point(678, 7);
        imgMinimize.MaximumSize = new System.Drawing.Size(12, 12);
        imgMinimize.MinimumSize = new System.Drawing.Size(12, 12);
        imgMinimize.Name = "imgMinimize";
        imgMinimize.Size = new Size(12, 12);
        imgMinimize.TabIndex = 13;
        imgMinimize.TabStop = false;
        imgMinimize.Click += new EventHandler(this.imgMinimize_Click);

        imgDivider.Anchor = ((((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right)));
        imgDivider.BackColor = System.Drawing.Color.Transparent;
        imgDivider.BackgroundImage = ApplicationResources.divider;
        imgDivider.Location = new System.Drawing.Point(21, 265);
        imgDivider.MinimumSize = new Size(680, 1);
        imgDivider.Size = new Size(680, 1);
        imgDivider.Name = "imgDivider";
        imgDivider.TabIndex = 10;
        imgDivider.TabStop = false;
        imgDivider.Visible = false;

        txtVersion.Location = new System.Drawing.Point(10, 75);
        txtVersion.Size = new Size(200, 12);        
        txtVersion.Font = new System.Drawing.Font("Estrangelo Edessa", 7, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        txtVersion.ForeColor = System.Drawing.Color.White;
        txtVersion.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
        txtVersion.Text = ApplicationResources.MastheadForm_Text_Version + " " + ProductVersion;        
        txtVersion.BackColor = System.Drawing.Color.FromArgb(0, txtVersion.BackColor);

        txtSelectDrive.Location = new System.Drawing.Point(16, 155);
        txtSelectDrive.Visible = false;
        txtSelectDrive.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
        txtSelectDrive.BackColor = System.Drawing.Color.FromArgb(0, txtSelectDrive.BackColor);

        btnRefresh.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
        btnRefresh.Location = new System.Drawing.Point(614, 202);
        btnRefresh.Name = "btnRefresh";
        btnRefresh.MouseClick += new MouseEventHandler(this.RefreshDriveList);
        btnRefresh.Visible = true;

        cbDrive.Location = new System.Drawing.Point(28, 180);
        cbDrive.Size = new Size(566, 70);
        cbDrive.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right);
        cbDrive.Visible = false;
        Manager = cbDrive.Manager;

        cbDrive.BeginDriveScan += new DriveComboBox.BeginDriveScanHandler(this.BeginDriveScan);
        cbDrive.RefreshDriveScan += new DriveComboBox.RefreshDriveScanHandler(this.RefreshDriveScan);
        ToolboxClose += new EventHandler(this.cbDrive.StopScanning);

        progressIndicator.Size = new Size(30, 30);
        progressIndicator.Location = new System.Drawing.Point(btnRefresh.Location.X + 25, btnRefresh.Location.Y - 10);
        progressIndicator.Image = ApplicationResources.ProgressFiller;
        progressIndicator.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        progressIndicator.Visible = false;

        txtRefreshing.Location = new System.Drawing.Point(btnRefresh.Location.X, progressIndicator.Location.Y + progressIndicator.Size.Height + 10);
        txtRefreshing.Visible = false;
        txtRefreshing.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        txtRefreshing.BackColor = System.Drawing.Color.FromArgb(0, txtRefreshing.BackColor);
        txtRefreshing.Visible = false;

        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(722, 562);
        ControlBox = false;
        Closing += new CancelEventHandler(this.OnClosing);
               
        imgMastheadTitle.Controls.Add(txtVersion);
        Controls.Add(txtSelectDrive);
        Controls.Add(txtRefreshing);
        Controls.Add(cbDrive);
        Controls.Add(imgMinimize);
        Controls.Add(imgMaximize);
        Controls.Add(imgClose);
        Controls.Add(imgTitleBar);
        Controls.Add(imgResize);
        Controls.Add(imgMastheadLogo);
        Controls.Add(imgMastheadTitle);
        Controls.Add(imgMasthead);
        Controls.Add(imgDivider);
        Controls.Add(btnRefresh);
        Controls.Add(progressIndicator);

        DoubleBuffered = true;        
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(722, 562);
        MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
        Name = "MastheadForm";
        SizeGripStyle = SizeGripStyle.Hide;
        StartPosition = FormStartPosition.CenterScreen;

        ((ISupportInitialize)imgResize).EndInit();
        ((ISupportInitialize)imgMastheadTitle).EndInit();
        ((ISupportInitialize)imgMastheadLogo).EndInit();
        ((ISupportInitialize)imgMasthead).EndInit();
        ((ISupportInitialize)imgTitleBar).EndInit();
        ((ISupportInitialize)imgClose).EndInit();
        ((ISupportInitialize)imgMaximize).EndInit();
        ((ISupportInitialize)imgMinimize).EndInit();
        ((ISupportInitialize)imgDivider).EndInit();
        ((ISupportInitialize)progressIndicator).EndInit();
        ResumeLayout(false);
    }

    /// <summary>
    /// Only starts the read; the start and end of the scan come back through BeginDriveScan and
    /// RefreshDriveScan.
    /// </summary>
    protected void RefreshDriveList(object sender, MouseEventArgs e)
    {
        cbDrive.ReadDrives();
    }

    /// <summary>
    /// Hiding and disabling the button stops a second scan from being started from it, and Refresh
    /// repaints at once rather than waiting for the message loop.
    /// </summary>
    protected void BeginDriveScan(object sender)
    {
        btnRefresh.Enabled = false;
        btnRefresh.Visible = false;
        progressIndicator.Visible = true;
        txtRefreshing.Visible = true;
        Refresh();
    }

    protected void RefreshDriveScan(object sender)
    {
        progressIndicator.Visible = false;
        txtRefreshing.Visible = false;
        btnRefresh.Enabled = true;
        btnRefresh.Visible = true;
        Refresh();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // Drawing to Width-1 and Height-1 keeps the one-pixel border inside the form: at 722 wide,
        // the right edge is drawn at x=721.
        e.Graphics.DrawRectangle(Pens.LightGray, 0, 0, Width - 1, Height - 1);
    }

    /// <summary>
    /// If any step throws, success stays false and the finally block disposes the partly built form
    /// before the exception leaves.
    /// </summary>
    public MastheadForm()
    {
        ToolTip ToolTip1 = null;
        bool success = false;
        try
        {
            InitializeComponent();
            ToolTip1 = new ToolTip();
            ToolTip1.AutoPopDelay = 5000;
            ToolTip1.InitialDelay = 1000;
            ToolTip1.ReshowDelay = 500;
            ToolTip1.SetToolTip(btnRefresh, ApplicationResources.imgRefresh_Tooltip);
            DiagnosticsRunning = false;
            success = true;
            return;
        }
        finally
        {
            if (!success)
                base.Dispose(true);
        }
    }

    public void imgClose_Click(object sender, EventArgs e)
    {
        // Listeners are told before the form hides, so cbDrive can stop scanning first.
        this.OnToolboxClose(new EventArgs());
        this.Visible = false;
        StartClosingTimer();
    }

    public virtual void OnToolboxClose(EventArgs e)
    {
        this.RaiseToolboxClose(this, e);
    }

    public void OnClosing(object sender, CancelEventArgs e)
    {
        // The CancelEventArgs is passed on as plain EventArgs, so handlers cannot cancel the close
        // through it.
        RaiseToolboxClose(this, e);        
    }
                
    public void StartClosingTimer()
    {
        // The timer is created only once and is reused on later calls. The tick count is reset
        // only on that first creation. Its ticks run on the form's thread, which closes the form.
        if (timer == null)
        {
            TimerCount = 0;
            timer = new System.Timers.Timer();
            timer.SynchronizingObject = this;
            timer.Elapsed += new ElapsedEventHandler(this.CloseToolbox);
            // With the 100-tick cap, a running diagnostic delays closing by about one second at
            // this nominal interval.
            timer.Interval = 10;
        }
        timer.Enabled = true;
    }

    public static bool IsAdmin
    {
        get
        {
            // A new principal is built on each read from the current Windows identity and checked
            // against the built-in Administrators role.
            System.Security.Principal.WindowsPrincipal windowsPrincipal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
            return windowsPrincipal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }

    /// <summary>
    /// The hover handlers with an 80 or 50 suffix cast the sender to Button, so they must only be
    /// attached to buttons.
    /// </summary>
    public static void Button_MouseEnter80(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button80_highlight;
    }

    public static void Button_MouseEnter50(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button50_highlight;
    }

    /// <summary>
    /// Unlike the button handlers, this accepts any Control and ignores senders of any other type.
    /// </summary>
    public static void Close_MouseEnter(object sender, EventArgs e)
    {
        Control button = null;
        button = sender as Control;
        if (button != null)
        {
            button.BackgroundImage = ApplicationResources.icon_close_rollover;
        }
    }

    public static void Button_MouseLeave80(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button80_normal;
    }

    public static void Button_MouseLeave50(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button50_normal;
    }

    public static void Close_MouseLeave(object sender, EventArgs e)
    {
        Control button = null;
        button = sender as Control;
        if (button != null)
        {
            button.BackgroundImage = ApplicationResources.icon_close;
        }
    }

    private void imgMaximize_Click(object sender, EventArgs e)
    {        
        WindowState =
            (WindowState == FormWindowState.Maximized
                     ? FormWindowState.Normal
                     : FormWindowState.Maximized);
        // The icon follows the new state, showing restore-down while the form is maximized.
        imgMaximize.BackgroundImage =
            (WindowState == FormWindowState.Maximized
                     ? ApplicationResources.icon_restoredown
                     : ApplicationResources.icon_maximize);
        // The grip is hidden while the form is maximized, because a maximized form is not resized
        // by dragging.
        imgResize.Visible = WindowState != FormWindowState.Maximized;
        Refresh();
    }

    private void imgMinimize_Click(object sender, EventArgs e)
    {
        WindowState = FormWindowState.Minimized;
    }

    private void CloseToolbox(object sender, ElapsedEventArgs e)
    { 
        //If diag. not running, close
        if (DiagnosticsRunning == false || TimerCount >= 100)
        {
            timer.Enabled = false;
            this.Close();
        }
        TimerCount += 1;
    }

    private void imgTitleBar_MouseDown(object sender, MouseEventArgs e)
    {
        isFormMoving_ = true;
        // The press position is taken in form coordinates: the title bar sits at (1,1).
        mouseDownPosition_ = new Point(e.X + imgTitleBar.Left, e.Y + imgTitleBar.Top);
    }

    private void imgTitleBar_MouseMove(object sender, MouseEventArgs e)
    {
        // Movement applies only while the left button is held.
        if (isFormMoving_ && e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            Point ptCurrentMouse = Control.MousePosition;
            // The press offset inside the form is subtracted so the grabbed point stays under
            // the cursor.
            Point ptMove = new Point(Control.MousePosition.X - mouseDownPosition_.X, ptCurrentMouse.Y - mouseDownPosition_.Y);
            this.Location = ptMove;
        }
    }

    private void imgTitleBar_MouseUp(object sender, MouseEventArgs e)
    {
        isFormMoving_ = false;
    }
    
    private void imgResize_MouseDown(object sender, MouseEventArgs e)
    {
        isFormResizing_ = true;
    }

    private void imgResize_MouseMove(object sender, MouseEventArgs e)
    {
        if (isFormResizing_ && e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            // The cursor's screen position minus the form's location gives the new size. It is
            // clamped below by MinimumSize and above by MaximumSize, where zero means no limit.
            // For a form at (100,100) with the cursor at (700,900), the width 600 rises to 722 and
            // the height stays 800.
            this.Size = new Size(
                Math.Min(Math.Max(Control.MousePosition.X - this.Location.X,
                        this.MinimumSize.Width),
                        this.MaximumSize.Width > 0 ? this.MaximumSize.Width : Int32.MaxValue),
                Math.Min(Math.Max(Control.MousePosition.Y - this.Location.Y,
                        this.MinimumSize.Height),
                        this.MaximumSize.Height > 0 ? this.MaximumSize.Height : Int32.MaxValue)
                );
            Refresh();
        }
    }

    private void imgResize_MouseUp(object sender, MouseEventArgs e)
    {
        isFormResizing_ = false;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // The finally block lets the base disposal run even if freeing the container or timer
            // throws.
            DisposeObject(disposing);
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}
