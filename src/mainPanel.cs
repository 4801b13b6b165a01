/*
 * Shows the start menu: a column of buttons that each switch the parent form to another panel, a
 * default description box, and a hover description box that follows the pointer between buttons.
 * UpdateButtons matches the buttons' enabled state and text to the drive picked in
 * ParentForm.cbDrive. It runs once during setup and again on every selection change. Hovering
 * swaps the two description boxes, and leaving a button starts a shared one-second timer that
 * swaps them back. OutputGridsToFile writes the drive information and SMART attribute grids of two
 * other panels into one CSV file. It is public so the SMART panel's export uses it too.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class MainPanel : MainFormPanel
{
    /// <summary>
    /// Default text box, hidden while the pointer is over a described button and shown again by
    /// ShowMainDescription.
    /// </summary>
    private StyledDisplayBox txtMainDescription;
    /// <summary>
    /// One box shared by all six described buttons; LinkDescription gives each button its text, and
    /// MouseEnter moves the box beside the hovered button.
    /// </summary>
    private StyledDisplayBox txtButtonDescription;
    
    private StyledButton btnFastDiagnostic;
    private StyledButton btnFullDiagnostic;
    private StyledButton btnSmartAttributes;
    private StyledButton btnDriveInformation;
    private StyledButton btnExport;
    private StyledButton btnManage;
    /// <summary>
    /// This button gets no description link or hover handlers, so hovering it leaves the main
    /// description showing.
    /// </summary>
    private System.Windows.Forms.Button btnExit;
    
    /// <summary>
    /// Created on the first MouseLeave and reused afterwards; it is null until then, which
    /// MouseEnter checks before touching it.
    /// </summary>
    private Timer updateTimer;
    
    /// <summary>
    /// Reads ParentForm.cbDrive directly and ParentForm.Manager through UpdateButtons, so the
    /// constructor assigns Parent before calling it.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        
        this.txtMainDescription = new StyledDisplayBox();
        this.txtMainDescription.Location = new Point(340, 77);
        this.txtMainDescription.Text = ApplicationResources.ResourceManager.GetString("DefaultDescription");
        this.txtMainDescription.Size = new Size(300, 100);
        
        this.txtButtonDescription = new StyledDisplayBox();
        this.txtButtonDescription.Location = new Point(248, 131);
        this.txtButtonDescription.Text = string.Empty;
        this.txtButtonDescription.Size = new Size(459, 100);
        this.txtButtonDescription.Visible = false;
        
        this.btnManage = new StyledButton210(ApplicationResources.btnManage_Text);
        this.btnManage.Location = new Point(28, 31);
        this.btnManage.Click += btnManage_Click;
        this.btnManage.LinkDescription(this.txtButtonDescription, ApplicationResources.btnManage_Description, string.Empty);
        this.btnManage.MouseEnter += StyledButton_MouseEnter;
        this.btnManage.MouseLeave += StyledButton_MouseLeave;
        
        this.btnDriveInformation = new StyledButton210(ApplicationResources.btnDriveInformation_Text);
        this.btnDriveInformation.Location = new Point(28, 64);
        this.btnDriveInformation.Click += btnDriveInformation_Click;
        this.btnDriveInformation.LinkDescription(this.txtButtonDescription, ApplicationResources.btnDriveInformation_Description, string.Empty);
        this.btnDriveInformation.MouseEnter += StyledButton_MouseEnter;
        this.btnDriveInformation.MouseLeave += StyledButton_MouseLeave;
        
        this.btnSmartAttributes = new StyledButton210(ApplicationResources.btnSmartAttributes_Text);
        this.btnSmartAttributes.Location = new Point(28, 97);
        this.btnSmartAttributes.Click += btnSmartAttributes_Click;
        this.btnSmartAttributes.LinkDescription(this.txtButtonDescription, ApplicationResources.btnSmartAttributes_Description, string.Empty);
        this.btnSmartAttributes.MouseEnter += StyledButton_MouseEnter;
        this.btnSmartAttributes.MouseLeave += StyledButton_MouseLeave;
        
        this.btnFastDiagnostic = new StyledButton210(ApplicationResources.btnFastDiagnostic_Text);
        this.btnFastDiagnostic.Location = new Point(28, 130);
        this.btnFastDiagnostic.Click += btnFastDiagnostic_Click;
        this.btnFastDiagnostic.LinkDescription(this.txtButtonDescription, ApplicationResources.btnFastDiagnostic_Description, string.Empty);
        this.btnFastDiagnostic.MouseEnter += StyledButton_MouseEnter;
        this.btnFastDiagnostic.MouseLeave += StyledButton_MouseLeave;
        
        this.btnFullDiagnostic = new StyledButton210(ApplicationResources.btnFullDiagnostic_Text);
        this.btnFullDiagnostic.Location = new Point(28, 163);
        this.btnFullDiagnostic.Click += btnFullDiagnostic_Click;
        this.btnFullDiagnostic.LinkDescription(this.txtButtonDescription, ApplicationResources.btnFullDiagnostic_Description, string.Empty);
        this.btnFullDiagnostic.MouseEnter += StyledButton_MouseEnter;
        this.btnFullDiagnostic.MouseLeave += StyledButton_MouseLeave;
        
        this.btnExport = new StyledButton80(ApplicationResources.btnExport_Text);
        this.btnExport.Location = new Point(28, 270);
        this.btnExport.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.btnExport.Click += btnExport_Click;
        this.btnExport.LinkDescription(this.txtButtonDescription, ApplicationResources.btnExport_Description, string.Empty);
        this.btnExport.MouseEnter += StyledButton_MouseEnter;
        this.btnExport.MouseLeave += StyledButton_MouseLeave;
        
        this.btnExit = new StyledButton80(ApplicationResources.btnExit_Text);
        this.btnExit.Location = new Point(612, 270);
        this.btnExit.Click += btnExit_Click;
        
        ParentForm.cbDrive.SelectedIndexChanged += UpdateButtons;
        
        this.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        this.BackColor = Color.White;
        
        this.Controls.Add(this.txtMainDescription);
        this.Controls.Add(this.txtButtonDescription);
        this.Controls.Add(this.btnSmartAttributes);
        this.Controls.Add(this.btnDriveInformation);
        this.Controls.Add(this.btnExport);
        this.Controls.Add(this.btnFullDiagnostic);
        this.Controls.Add(this.btnFastDiagnostic);
        this.Controls.Add(this.btnManage);
        this.Controls.Add(this.btnExit);
        
        UpdateButtons(null, null);
        
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    
    /// <summary>
    /// Each navigation handler only asks the parent form to show its panel; whether the button can
    /// be clicked at all is decided in UpdateButtons.
    /// </summary>
    private void btnFastDiagnostic_Click(object sender, EventArgs e)
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.FastDiagnosticPanel);
    }
    
    private void btnFullDiagnostic_Click(object sender, EventArgs e)
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.FullDiagnosticPanel);
    }
    
    private void btnSmartAttributes_Click(object sender, EventArgs e)
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.SmartAttributePanel);
    }
    
    private void btnManage_Click(object sender, EventArgs e)
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.ToolsPanel);
    }
    
    private void btnDriveInformation_Click(object sender, EventArgs e)
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.DriveInformationPanel);
    }
    
    /// <summary>
    /// Only an OK result writes anything, so cancelling leaves no file; DefaultExt supplies .csv
    /// when the user types a bare name.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
        SaveFileDialog saveDialog = null;
        string filename = null;
        
        saveDialog = new SaveFileDialog();
        saveDialog.Title = ApplicationResources.Export_Text_Title;
        saveDialog.DefaultExt = "csv";
        saveDialog.Filter = "csv files (*.csv)|*.csv";
        saveDialog.RestoreDirectory = true;
        
        if (saveDialog.ShowDialog() == DialogResult.OK)
        {
            filename = saveDialog.FileName;
            OutputGridsToFile(filename);
        }
    }
    
    /// <summary>
    /// Raises the close event and hides the form at once; the actual closing is left to the timer
    /// started last.
    /// </summary>
    private void btnExit_Click(object sender, EventArgs e)
    {
        ParentForm.OnToolboxClose(EventArgs.Empty);
        ParentForm.Visible = false;
        ParentForm.StartClosingTimer();
    }

    /// <summary>
    /// Puts the shared box 10 pixels right of the hovered button at its top edge, so a button whose
    /// Right is 238 puts it at x 248. It then swaps the boxes and cancels any pending restore, so
    /// moving straight onto another button does not flash the main text.
    /// </summary>
    private void StyledButton_MouseEnter(object sender, EventArgs e)
    {
        StyledButton button = null;
        
        // The cast relies on this handler being attached only to StyledButton controls, as
        // InitializeComponent does.
        button = (StyledButton)sender;
        
        this.txtButtonDescription.Location = new Point(button.Right + 10, button.Top);
        
        this.txtButtonDescription.Visible = true;
        this.txtMainDescription.Visible = false;
        
        if (updateTimer != null)
        {
            updateTimer.Enabled = false;
        }
    }
    
    /// <summary>
    /// Restoring the main text waits 1000 ms, so the hover text stays up briefly after the pointer
    /// leaves.
    /// </summary>
    private void StyledButton_MouseLeave(object sender, EventArgs e)
    {
        if (updateTimer == null)
        {
            updateTimer = new Timer();
            updateTimer.Tick += ShowMainDescription;
            updateTimer.Interval = 1000;
        }
        
        updateTimer.Enabled = true;
    }

    /// <summary>
    /// Stops the timer first so the swap back happens once per MouseLeave rather than every second.
    /// </summary>
    private void ShowMainDescription(object sender, EventArgs e)
    {
        updateTimer.Enabled = false;
        
        this.txtMainDescription.Visible = true;
        this.txtButtonDescription.Visible = false;
    }
    
    /// <summary>
    /// Sender and e are unused, which lets InitializeComponent call it with nulls. Export needs ID
    /// or SMART support. The diagnostic and manage buttons need Info.IsIntel and then also
    /// Info.IsConnectable.
    /// </summary>
    private void UpdateButtons(object sender, EventArgs e)
    {
        Drive SelectedDrive = null;
        
        if(ParentForm.cbDrive.SelectedIndex > -1)
        {
            SelectedDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            
            if (SelectedDrive.SupportedFunctions.ID)
            {
                btnDriveInformation.Enabled = true;
            }
            else
            {
                btnDriveInformation.Enabled = false;
            }
            
            if (SelectedDrive.SupportedFunctions.Smart)
            {
                btnSmartAttributes.Enabled = true;
            }
            else
            {
                btnSmartAttributes.Enabled = false;
            }
            
            if (SelectedDrive.SupportedFunctions.ID || SelectedDrive.SupportedFunctions.Smart)
            {
                btnExport.Enabled = true;
            }
            else
            {
                btnExport.Enabled = false;
            }
            // Text is set on both branches because an earlier selection may have left the other
            // label in place.
            if (SelectedDrive.Info.IsIntel)
            {
                btnFastDiagnostic.Text = ApplicationResources.btnFastDiagnostic_Text;
                btnFullDiagnostic.Text = ApplicationResources.btnFullDiagnostic_Text;
                btnManage.Text = ApplicationResources.btnManage_Text;
                btnFastDiagnostic.Enabled = SelectedDrive.Info.IsConnectable;
                btnFullDiagnostic.Enabled = SelectedDrive.Info.IsConnectable;
                btnManage.Enabled = SelectedDrive.Info.IsConnectable;
            }
            else
            {
                btnFastDiagnostic.Text = ApplicationResources.MainPanel_Text_IntelOnly;
                btnFullDiagnostic.Text = ApplicationResources.MainPanel_Text_IntelOnly;
                btnManage.Text = ApplicationResources.MainPanel_Text_IntelOnly;
                btnFastDiagnostic.Enabled = false;
                btnFullDiagnostic.Enabled = false;
                btnManage.Enabled = false;
            }
        }
        else
        {
            // With no drive selected, every button except exit is disabled, and the three
            // drive-specific ones show the same label as a drive without the IsIntel flag.
            btnFastDiagnostic.Text = ApplicationResources.MainPanel_Text_IntelOnly;
            btnFullDiagnostic.Text = ApplicationResources.MainPanel_Text_IntelOnly;
            btnManage.Text = ApplicationResources.MainPanel_Text_IntelOnly;
            btnFastDiagnostic.Enabled = false;
            btnFullDiagnostic.Enabled = false;
            btnManage.Enabled = false;
            btnDriveInformation.Enabled = false;
            btnSmartAttributes.Enabled = false;
            btnExport.Enabled = false;
        }
    }
    
    /// <summary>
    /// If InitializeComponent throws, the finally block disposes the half-built panel before the
    /// exception leaves the constructor.
    /// </summary>
    public MainPanel(Form form)
    {
        bool success = false;
        
        try
        {
            this.Parent = form;
            this.InitializeComponent();
            
            success = true;
        }
        finally
        {
            if (!success)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Appends .csv when missing, compared ignoring case, so report.CSV is kept as is. Each grid
    /// becomes a header line of single-quoted header texts, then one line per row. Every field is
    /// followed by ", ", the last included, so headers Name and Value give 'Name', 'Value', .
    /// </summary>
    public void OutputGridsToFile(string filename)
    {
        DataGridView grid = null;
        
        if (!filename.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
            filename += ".csv";

        //need to output to file selected by user
        System.IO.StreamWriter file = System.IO.File.CreateText(@filename);
            
        //need to output Drive Information, Smart Attributes
        grid = ((DriveInformationPanel)ParentForm.pnlDriveInformation).driveInformationGrid;
        // Each grid is built into one string and written in a single call.
        String hdr = "", result = "";
        for (int j = 0; j < grid.ColumnCount; j++)
            hdr = hdr + "'" + grid.Columns[j].HeaderText + "'" + ", ";
        result = result + hdr + "\r\n";
        for (int i = 0; i < grid.RowCount; i++)
        {
            String row = "";
            // Convert.ToString turns a null cell value into an empty string, so empty cells still
            // keep their separator.
            for (int j = 0; j < grid.Rows[i].Cells.Count; j++)
                row = row + Convert.ToString(grid.Rows[i].Cells[j].Value) + ", ";
            result = result + row + "\r\n";
        }
        
        file.Write(result);
        file.WriteLine("");
        file.WriteLine("");
        // Three empty lines separate the drive information block from the SMART block.
        file.WriteLine("");
        
        // Reads whichever grid the field holds at call time; SmartAttributesPanel replaces that
        // grid on every read, so the export reflects the latest read.
        grid = ((SmartAttributesPanel)ParentForm.pnlSmartAttributes).smartAttributesGrid;
        hdr = ""; result = "";
        for (int j = 0; j < grid.ColumnCount; j++)
            hdr = hdr + "'" + grid.Columns[j].HeaderText + "'" + ", ";
        result = result + hdr + "\r\n";
        for (int i = 0; i < grid.RowCount; i++)
        {
            String row = "";
            for (int j = 0; j < grid.Rows[i].Cells.Count; j++)
                row = row + Convert.ToString(grid.Rows[i].Cells[j].Value) + ", ";
            result = result + row + "\r\n";
        }

        file.Write(result);
        // The writer is closed only here, after both grids are written.
        file.Close();
    }
}
