using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Names the chosen drive above a read-only warning, with OK and Cancel buttons that set a
/// DialogResult.
/// </summary>
public class TrimPromptPanel : MainFormPanel
{
    #region Private Members
    // TRIM option details
    RichTextBox txtLicense;
    StyledDisplayBox txtBeforeLicense;
    StyledDisplayBox txtAfterLicense;

    // License agreements buttons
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
        // txtBeforeLicense (StyledDisplayBox)
        //
        // uses drive information to display the proper disk information
        txtBeforeLicense = new StyledDisplayBox();
        this.txtBeforeLicense.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
        this.txtBeforeLicense.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        this.txtBeforeLicense.Location = new System.Drawing.Point(20, 24);
        this.txtBeforeLicense.Size = new System.Drawing.Size(600, 20);
        if (drive != null)
            this.txtBeforeLicense.Text = "Warning for Drive Letter: " + drive.DriveLetter + ", Model String: " + drive.DriveDescription;
        this.Controls.Add(this.txtBeforeLicense);

        //
        // txtAfterLicense (StyledDisplayBox)
        //
        txtAfterLicense = new StyledDisplayBox();
        this.txtAfterLicense.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
        this.txtAfterLicense.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        this.txtAfterLicense.Location = new System.Drawing.Point(20, 250);
        this.txtAfterLicense.Size = new System.Drawing.Size(600, 20);
        this.txtAfterLicense.Text = ApplicationResources.TrimPrompt_txtBelow;
        this.Controls.Add(this.txtAfterLicense);

        //
        // txtLicense (RichTextBox)
        //
        txtLicense = new RichTextBox();
        this.txtLicense.DetectUrls = false;
        this.txtLicense.WordWrap = true;
        this.txtLicense.Multiline = true;
        this.txtLicense.ScrollBars = RichTextBoxScrollBars.Vertical;
        this.txtLicense.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        this.txtLicense.Location = new System.Drawing.Point(20, 48);
        this.txtLicense.Size = new System.Drawing.Size(580, 200);
        this.txtLicense.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
        this.txtLicense.Text = ApplicationResources.TrimPrompt_txtInside;
        this.txtLicense.ReadOnly = true;
        this.txtLicense.BackColor = Color.White;
        this.txtLicense.SelectionStart = 0;
        this.txtLicense.ScrollToCaret();
        this.txtLicense.Select();  // set initial focus at start of License Agreement
        this.Controls.Add(this.txtLicense);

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
        txtBeforeLicense.Text = above;
        txtLicense.Text = inside;
        txtAfterLicense.Text = below;
        btnContinue.Text = yesText;
        btnCancel.Text = noText;
    }
    #endregion
}
