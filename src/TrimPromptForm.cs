/*
 * Shows a borderless dialog made of a title-bar image, a close icon and a prompt panel beneath
 * them, and lets the user drag it by the title bar. One constructor hands a drive to the panel it
 * builds. The other builds the panel from given texts first, and InitializeComponent keeps it
 * because it only creates a panel when none is set. Dragging draws an inverted outline during the
 * move and moves the form only on release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class TrimPromptForm : DropShadowForm
{
    #region Private Members

    // The prompt panel
    Panel prompt = null;

    // The default components
    private System.ComponentModel.IContainer components = null;
    private protected PictureBox imgTitleBar = null;
    private PictureBox imgClose = null;

    // Dragging window with mouse
    private protected bool isFormMoving_ = false;
    private protected Rectangle rubberBandRectangle_;
    private protected Point mouseDownPosition_;
		
    // The currently select drive
    private protected DriveEntry drive = null;

    #endregion

    #region Private Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // base.Dispose sits in finally so the form's own cleanup still runs if releasing the
        // container throws.
        try
        {
            DisposeObject(disposing);
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Release the components.
    /// </summary>
    private protected void DisposeObject(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private protected void InitializeComponent()
    {
        this.imgClose = new System.Windows.Forms.PictureBox();
        this.imgTitleBar = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.imgTitleBar)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.imgClose)).BeginInit();
        this.SuspendLayout();

        //
        // imgTitleBar
        //
        this.imgTitleBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.imgTitleBar.BackgroundImage = global::ApplicationResources.top_bar_bg;
        this.imgTitleBar.Location = new System.Drawing.Point(1, 1);
        this.imgTitleBar.Name = "imgTitleBar";
        this.imgTitleBar.Size = new System.Drawing.Size(620, 26);
        this.imgTitleBar.TabIndex = 10;
        this.imgTitleBar.TabStop = false;
        this.imgTitleBar.MouseDown += new MouseEventHandler(this.imgTitleBar_MouseDown);
        this.imgTitleBar.MouseMove += new MouseEventHandler(this.imgTitleBar_MouseMove);
        this.imgTitleBar.MouseUp += new MouseEventHandler(this.imgTitleBar_MouseUp);

        //
        // imgClose (PictureBox)
        //
        this.imgClose.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
        this.imgClose.BackColor = System.Drawing.Color.Transparent;
        this.imgClose.BackgroundImage = ApplicationResources.icon_close;
        this.imgClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.imgClose.Location = new System.Drawing.Point(608, 7);
        this.imgClose.MaximumSize = new System.Drawing.Size(12, 12);
        this.imgClose.MinimumSize = new System.Drawing.Size(12, 12);
        this.imgClose.Name = "imgClose";
        this.imgClose.Size = new System.Drawing.Size(12, 12);
        this.imgClose.TabIndex = 11;
        this.imgClose.TabStop = false;
        this.imgClose.Click += new System.EventHandler(this.imgClose_Click);
        this.imgClose.MouseEnter += new System.EventHandler(TrimPromptForm.Close_MouseEnter);
        this.imgClose.MouseLeave += new System.EventHandler(TrimPromptForm.Close_MouseLeave);
        this.imgClose.Visible = true;

        //
        // prompt (TrimPromptPanel)
        //
        if (prompt == null)
            prompt = new TrimPromptPanel(drive);
        prompt.Location = new Point(1, imgTitleBar.Bottom);
        prompt.Visible = true;

        //
        // TrimPromptForm.
        //
        this.BackColor = Color.White;
        this.ClientSize = new System.Drawing.Size(622, 336);
        this.DoubleBuffered = true;
        this.Controls.Add(this.imgClose);
        this.Controls.Add(this.imgTitleBar);
        this.Controls.Add(prompt);
        this.ControlBox = false;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(622, 336);
        this.MaximizedBounds = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
        this.Name = "TrimPromptForm";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        ((System.ComponentModel.ISupportInitialize)(this.imgTitleBar)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.imgClose)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Occurs when the close button is being clicked
    /// </summary>
    private protected void imgClose_Click(Object sender, EventArgs e)
    {
        Close();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Draws the form outline
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        // Width and Height are reduced by one because a one-pixel outline covers its end
        // coordinates too; at 622 by 336 it spans 0 to 621 and 0 to 335.
        base.OnPaint(e);

        /* Outer Window */
        e.Graphics.DrawRectangle(Pens.LightGray, 0, 0, Width - 1, Height - 1);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Draws the reversible frame that shows where the form is being dragged
    /// </summary>
    private void DrawRubberBand()
    {
        // A reversible frame inverts screen pixels, so drawing the same rectangle twice erases it;
        // each move and the release redraw the old frame first to remove it.
        ControlPaint.DrawReversibleFrame(rubberBandRectangle_, Color.Empty, FrameStyle.Thick);
    }

    #endregion

    #region Public Methods

    public TrimPromptForm(DriveEntry d)
    {
        try
        {
            // drive must be set before InitializeComponent, which passes it to the new prompt
            // panel.
            drive = d;
            InitializeComponent();
        }
        catch
        {
            Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// The same dialog with the given texts instead of a drive's warning.
    /// </summary>
    public TrimPromptForm(string above, string inside, string below, string yesText, string noText)
    {
        try
        {
            // The panel is built before InitializeComponent, so that method finds prompt already
            // set and creates no drive-based one.
            prompt = new TrimPromptPanel(above, inside, below, yesText, noText);
            InitializeComponent();
        }
        catch
        {
            Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// Show button mouse over Images.
    /// </summary>
    public static void Button_MouseEnter80(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button80_highlight;
    }

    public static void Button_MouseEnter50(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button50_highlight;
    }

    public static void Close_MouseEnter(object sender, EventArgs e)
    {
        Control button = sender as Control;

        if (button != null)
            button.BackgroundImage = ApplicationResources.icon_close_rollover;
    }

    /// <summary>
    /// Show normal button Images.
    /// </summary>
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
        Control button = sender as Control;

        if (button != null)
            button.BackgroundImage = ApplicationResources.icon_close;
    }

    /// <summary>
    /// Handles the 'MouseDown' event for the title bar
    /// </summary>
    private void imgTitleBar_MouseDown(Object sender, MouseEventArgs e)
    {
        isFormMoving_ = true;
        // Left and Top of a top-level form are screen coordinates, matching the screen-based frame
        // drawing.
        rubberBandRectangle_ = new Rectangle(new Point(this.Left, this.Top), new Size(this.Width, this.Height));
        DrawRubberBand();

        // Converts the click from title-bar coordinates to a form-relative grab offset; with the
        // bar at (1,1), a click at (50,10) stores (51,11).
        mouseDownPosition_ = new Point(e.X + imgTitleBar.Left, e.Y + imgTitleBar.Top);
    }

    /// <summary>
    /// Handles the 'MouseMove' event for the title bar
    /// </summary>
    private void imgTitleBar_MouseMove(Object sender, MouseEventArgs e)
    {
        if ((isFormMoving_ == true) && (e.Button == MouseButtons.Left))
        {
            DrawRubberBand();
            // The frame corner is the cursor's screen position minus the grab offset, so the
            // cursor at (400,300) with offset (51,11) puts the frame at (349,289).
            rubberBandRectangle_.Location = new Point(MousePosition.X - mouseDownPosition_.X, MousePosition.Y - mouseDownPosition_.Y);
            DrawRubberBand();
        }
    }

    /// <summary>
    /// Handles the 'MouseUp' event for the title bar
    /// </summary>
    private void imgTitleBar_MouseUp(Object sender, MouseEventArgs e)
    {
        if (isFormMoving_ == true)
        {
            DrawRubberBand();
            Location = rubberBandRectangle_.Location;
            isFormMoving_ = false;
        }

        // Repaints the form after the drop, and also after a release that followed no drag.
        Refresh();
    }
    #endregion
}
