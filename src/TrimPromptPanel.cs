/*
 * Lays out a text line above, a read-only scrolling text box, a text line below and two buttons
 * whose DialogResult values give OK or Cancel to the hosting form. The texts come from resources
 * and the drive, or from the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class TrimPromptPanel : MainFormPanel
{
    #region Private Members
    // TRIM option details
    RichTextBox txtInside;
    StyledDisplayBox txtAbove;
    StyledDisplayBox txtBelow;

    // OK and Cancel buttons
    StyledButton btnContinue;
    StyledButton btnCancel;

    // The currently selected drive
    DriveEntry drive = null;
    #endregion

    #region Private Methods

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.ClientSize = new System.Drawing.Size(620, 300);

        //
        // txtAbove (StyledDisplayBox)
        //
        // uses drive information to display the proper disk information
        txtAbove = new StyledDisplayBox();
        this.txtAbove.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
        this.txtAbove.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        this.txtAbove.Location = new System.Drawing.Point(20, 24);
        this.txtAbove.Size = new System.Drawing.Size(600, 20);
        if (drive != null)
            this.txtAbove.Text = "Warning for Drive Letter: " + drive.DriveLetter + ", Model String: " + drive.DriveDescription;
        this.Controls.Add(this.txtAbove);

        //
        // txtBelow (StyledDisplayBox)
        //
        txtBelow = new StyledDisplayBox();
        this.txtBelow.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
        this.txtBelow.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        this.txtBelow.Location = new System.Drawing.Point(20, 250);
        this.txtBelow.Size = new System.Drawing.Size(600, 20);
        this.txtBelow.Text = ApplicationResources.TrimPrompt_txtBelow;
        this.Controls.Add(this.txtBelow);

        //
        // txtInside (RichTextBox)
        //
        txtInside = new RichTextBox();
        this.txtInside.DetectUrls = false;
        this.txtInside.WordWrap = true;
        this.txtInside.Multiline = true;
        this.txtInside.ScrollBars = RichTextBoxScrollBars.Vertical;
        this.txtInside.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        this.txtInside.Location = new System.Drawing.Point(20, 48);
        this.txtInside.Size = new System.Drawing.Size(580, 200);
        this.txtInside.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
        this.txtInside.Text = ApplicationResources.TrimPrompt_txtInside;
        this.txtInside.ReadOnly = true;
        this.txtInside.BackColor = Color.White;
        this.txtInside.SelectionStart = 0;
        this.txtInside.ScrollToCaret();
        this.txtInside.Select();  // set initial focus at start of the text
        this.Controls.Add(this.txtInside);

        //
        // btnContinue (StyledButton)
        //
        btnContinue = new StyledButton80(ApplicationResources.btnAcceptLicense_Text);
        this.btnContinue.Location = new System.Drawing.Point(430, 270);
        this.btnContinue.Anchor = AnchorStyles.Bottom;
        this.btnContinue.DialogResult = DialogResult.OK;
        this.Controls.Add(this.btnContinue);

        //
        // btnCancel (StyledButton)
        //
        btnCancel = new StyledButton80(ApplicationResources.btnDeclineLicense_Text);
        this.btnCancel.Location = new System.Drawing.Point(520, 270);
        this.btnCancel.Anchor = AnchorStyles.Bottom;
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.Controls.Add(this.btnCancel);


        this.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.BackColor = System.Drawing.Color.White;
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    #region Public Methods

    public TrimPromptPanel(DriveEntry drive)
    {
        try
        {
            // InitializeComponent names the drive in the text above, when there is one.
            this.drive = drive;
            InitializeComponent();
        }
        catch
        {
            Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// The same dialog with the given texts (PromptForm).
    /// </summary>
    public TrimPromptPanel(string above, string inside, string below, string yesText, string noText)
        : this((DriveEntry)null)
    {
        // The chained constructor has already built every control with resource texts, so these
        // assignments replace them; no drive line was written beforehand because drive is null.
        txtAbove.Text = above;
        txtInside.Text = inside;
        txtBelow.Text = below;
        btnContinue.Text = yesText;
        btnCancel.Text = noText;
    }
    #endregion
}
