/*
 * Shows the SMART attribute table for the drive selected in ParentForm.cbDrive, with refresh,
 * export and back buttons. A selection change or a Refresh click goes to RefreshAttributes, which
 * clears the grid and sets the buttons. It then either returns to the main panel when the drive
 * has no SMART support or calls ReadSmartAttributes. That method discards the grid, builds a new
 * one at the same place and size, and adds one wrapper row per attribute. Three attributes' raw
 * counts become sized text and three others are skipped. Export is handed to the main panel, so
 * the file holds this grid and the drive information grid together.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Collections.Generic;

public class SmartAttributesPanel : MainFormPanel
{
    protected System.Windows.Forms.Label lblGridHeader;
    protected System.Windows.Forms.Button btnRefresh;
    protected System.Windows.Forms.Button btnBack;
    protected StyledButton btnExport;
    /// <summary>
    /// Single-line box beside the export button that shows the description linked to it.
    /// </summary>
    protected StyledDisplayBox txtButtonDescription;
    
    /// <summary>
    /// Public so MainPanel.OutputGridsToFile can read it; ReadSmartAttributes replaces the
    /// instance, so outside code should read the field each time instead of keeping a reference.
    /// </summary>
    public SmartAttributesGrid smartAttributesGrid;
    
    /// <summary>
    /// Reads through the current grid, so after a rebuild it returns the new grid's list.
    /// </summary>
    protected IList<SmartAttributeWrapper> Attributes
    {
        get { return smartAttributesGrid.Attributes; }
    }
    
    /// <summary>
    /// Draws a light gray frame around the grid, widened one pixel to the left. It uses whichever
    /// grid the field holds at paint time.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        
        e.Graphics.DrawRectangle(Pens.LightGray, smartAttributesGrid.Left - 1, smartAttributesGrid.Top, smartAttributesGrid.Width + 1, smartAttributesGrid.Height);
    }
    
    /// <summary>
    /// Both a drive selection change and a Refresh click go to RefreshAttributes; Parent must
    /// already be set because ParentForm.cbDrive is read here.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        
        this.lblGridHeader = new StyledLabel(ApplicationResources.lblGridHeader_SmartAttributes);
        this.lblGridHeader.Location = new Point(16, 26);
        this.Controls.Add(this.lblGridHeader);
        
        this.smartAttributesGrid = new SmartAttributesGrid();
        this.smartAttributesGrid.Location = new Point(18, 48);
        this.smartAttributesGrid.Size = new Size(691, 213);
        this.Controls.Add(this.smartAttributesGrid);
        
        ParentForm.cbDrive.SelectedIndexChanged += RefreshAttributes;
        
        this.btnRefresh = new StyledButton80(ApplicationResources.btnRefresh_Text);
        this.btnRefresh.Location = new Point(500, 270);
        this.btnRefresh.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.btnRefresh.Click += RefreshAttributes;
        this.Controls.Add(this.btnRefresh);
        
        this.txtButtonDescription = new StyledDisplayBox();
        this.txtButtonDescription.Location = new Point(118, 270);
        this.txtButtonDescription.Text = string.Empty;
        this.txtButtonDescription.Size = new Size(300, 18);
        this.txtButtonDescription.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.Controls.Add(this.txtButtonDescription);
        
        this.btnExport = new StyledButton80(ApplicationResources.btnExport_Text);
        this.btnExport.Location = new Point(28, 270);
        this.btnExport.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.btnExport.Click += btnExport_Click;
        this.btnExport.LinkDescription(this.txtButtonDescription, ApplicationResources.btnExport_Description, string.Empty);
        this.Controls.Add(this.btnExport);
        
        this.btnBack = new StyledButton210(ApplicationResources.btnBack_MainMenu);
        this.btnBack.Location = new Point(585, 270);
        this.btnBack.Size = new Size(125, 25);
        this.btnBack.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.btnBack.Click += new EventHandler(DisplayMainPanel);
        this.Controls.Add(this.btnBack);
        
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    
    /// <summary>
    /// Rebuilds the grid rather than reusing it. It then reads attributes only for a selected drive
    /// with SMART support that is still valid. A failed read disables Refresh, and a drive no
    /// longer valid makes the form refresh its drive list instead.
    /// </summary>
    private void ReadSmartAttributes()
    {
        // Used only for the three attributes whose raw count is shown as a size.
        double writeTotal;
        string rawText = null;
        
        //Remove curent grid
        Size GridSize = this.smartAttributesGrid.Size;
        if (this.smartAttributesGrid != null)
        {
            this.smartAttributesGrid.Dispose();
        }
        
        // The new grid gets the old grid's size and the same location as in InitializeComponent,
        // and is added to Controls again.
        this.smartAttributesGrid = new SmartAttributesGrid();
        this.smartAttributesGrid.Location = new Point(18, 48);
        this.smartAttributesGrid.Size = GridSize;
        this.Controls.Add(this.smartAttributesGrid);
        
        if (ParentForm.cbDrive.SelectedIndex > -1)
        {
            // The combo index is used directly as the manager's drive index.
            Drive SelectedDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            
            if (SelectedDrive.SupportedFunctions.Smart)
            {
                // When this fails the new grid stays empty and Refresh keeps whatever state it
                // had.
                if (SelectedDrive.StillValid())
                {
                    btnRefresh.Enabled = true;
                    
                    // Filled by SMARTGetAttributes, whose bool result decides between filling the
                    // grid and disabling Refresh.
                    List<SmartAttribute> attributeList = new List<SmartAttribute>();
                    if (SelectedDrive.SMARTGetAttributes(attributeList))
                    {
                        foreach (SmartAttribute attribute in attributeList)
                        {
                            // Default cell text is the raw number as is; only E1, F1 and F2
                            // replace it below.
                            rawText = attribute.Raw + "";
                            
                            if (attribute.Name == "E1" || attribute.Name == "F1" || attribute.Name == "F2")
                            {
                                // The two steps together multiply the raw count by 32 (512 * 65536
                                // / 1048576), giving a figure first labelled megabytes; raw 10
                                // gives 320 with the megabyte label.
                                writeTotal = attribute.Raw / 1024.0 / 1024.0;
                                writeTotal = writeTotal * 512.0 * 65536.0;
                                
                                // Each step up divides by 1024 once the value reaches 1000, so
                                // values from 1000 to 1024 show just under 1 of the larger unit.
                                // Raw 100 gives 3200, then 3.125, formatted by {0:f}, e.g. 3.13 in
                                // an en-US culture, with the gigabyte label.
                                if (writeTotal >= 1000.0)
                                {
                                    writeTotal = writeTotal / 1024.0;
                                    if (writeTotal >= 1000.0)
                                    {
                                        writeTotal = writeTotal / 1024.0;
                                        if (writeTotal >= 1000.0)
                                        {
                                            writeTotal = writeTotal / 1024.0;
                                            // Petabyte is the last level; larger values simply
                                            // grow past 1000 here.
                                            rawText = string.Format("{0:f}", writeTotal) + " " + ApplicationResources.ColorDriveComboBox_Text_Petabyte;
                                        }
                                        else
                                        {
                                            rawText = string.Format("{0:f}", writeTotal) + " " + ApplicationResources.ColorDriveComboBox_Text_Terabyte;
                                        }
                                    }
                                    else
                                    {
                                        rawText = string.Format("{0:f}", writeTotal) + " " + ApplicationResources.ColorDriveComboBox_Text_Gigabyte;
                                    }
                                }
                                else
                                {
                                    rawText = string.Format("{0:f}", writeTotal) + " " + ApplicationResources.ColorDriveComboBox_Text_Megabyte;
                                }
                            }
                            
                            // Skipped codes never reach GetSmartDescription or the grid.
                            if((attribute.Name != "E2") && (attribute.Name != "E3") && (attribute.Name != "E4")) //Hide NAND ECC 1-3
                            {
                                // Value, threshold and worst become text by concatenation with an
                                // empty string. The drive's IsIntel flag is passed into each
                                // wrapper.
                                this.smartAttributesGrid.Add(new SmartAttributeWrapper(attribute.Name, GetSmartDescription(attribute.Name), attribute.Status, attribute.Value + "", attribute.Threshold + "", attribute.Worst + "", rawText, SelectedDrive.Info.IsIntel));
                            }
                        }

                        //If SSD hide worst
                        if(SelectedDrive.Info.IsIntel && smartAttributesGrid.Columns.Contains("worstColumn_"))
                        {
                            // Removed by column name after all rows are added; the Contains check
                            // avoids removing a column that is not there.
                            smartAttributesGrid.Columns.Remove("worstColumn_");
                        }
                            
                        // Sizing runs after the removal so the widths fit the remaining columns'
                        // cells.
                        smartAttributesGrid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                    }
                    else
                    {
                        btnRefresh.Enabled = false;
                    }
                }
                else
                {
                    ParentForm.RefreshDriveList(false);
                }
            }
        }
        else
        {
            // No drive selected: the fresh grid stays empty and Refresh is disabled.
            btnRefresh.Enabled = false;
        }
    }
    
    /// <summary>
    /// Clears the current grid first, so a drive without SMART support leaves no stale rows. When
    /// such a drive is selected while this panel is visible, the user is sent back to the main
    /// panel; when it is hidden, only the buttons change.
    /// </summary>
    private void RefreshAttributes(object sender, EventArgs e)
    {
        Drive SelectedDrive = null;
        
        this.smartAttributesGrid.Clear();
        
        if (ParentForm.cbDrive.SelectedIndex > -1)
        {
            btnRefresh.Enabled = true;
            // Export is enabled for any selected drive, before SMART support is checked.
            btnExport.Enabled = true;
        
            SelectedDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
            if (!SelectedDrive.SupportedFunctions.Smart)
            {
                if(ParentForm.pnlSmartAttributes.Visible)
                {
                    DisplayMainPanel();
                }
            }
            else
            {
                ReadSmartAttributes();
            }
        }
        else
        {
            btnRefresh.Enabled = false;
            btnExport.Enabled = false;
        }
    }
    
    /// <summary>
    /// Same dialog setup as the main panel's export. The writing is handed to
    /// MainPanel.OutputGridsToFile, so the file contains the drive information grid as well as this
    /// one.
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
			((MainPanel)ParentForm.pnlMain).OutputGridsToFile(filename);
        }
    }
    
    /// <summary>
    /// Maps a two-character attribute code to its resource text by exact, case-sensitive match, so
    /// a lower-case code such as "c5" falls to the default. AA and E8 share one resource, as do E1
    /// and F1.
    /// </summary>
    private string GetSmartDescription(string attribute)
    {
        string strDescription = null;
        
        if (attribute == "01")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x01;
        }
        else if (attribute == "02")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x02;
        }
        else if (attribute == "03")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x03;
        }
        else if (attribute == "04")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x04;
        }
        else if (attribute == "05")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x05;
        }
        else if (attribute == "06")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x06;
        }
        else if (attribute == "07")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x07;
        }
        else if (attribute == "08")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x08;
        }
        else if (attribute == "09")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x09;
        }
        else if (attribute == "0A")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x0A;
        }
        else if (attribute == "0B")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x0B;
        }
        else if (attribute == "0C")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x0C;
        }
        else if (attribute == "0D")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0x0D;
        }
        else if (attribute == "AA")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xAA_0xE8;
        }
        else if (attribute == "AB")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xAB;
        }
        else if (attribute == "AC")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xAC;
        }
        else if (attribute == "B8")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xB8;
        }
        else if (attribute == "BB")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xBB;
        }
        else if (attribute == "BF")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xBF;
        }
        else if (attribute == "C0")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC0;
        }
        else if (attribute == "C1")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC1;
        }
        else if (attribute == "C2")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC2;
        }
        else if (attribute == "C3")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC3;
        }
        else if (attribute == "C4")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC4;
        }
        else if (attribute == "C5")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC5;
        }
        else if (attribute == "C6")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC6;
        }
        else if (attribute == "C7")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC7;
        }
        else if (attribute == "C8")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC8;
        }
        else if (attribute == "C9")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xC9;
        }
        else if (attribute == "CA")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xCA;
        }
        else if (attribute == "CB")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xCB;
        }
        else if (attribute == "CC")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xCC;
        }
        else if (attribute == "CD")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xCD;
        }
        else if (attribute == "CE")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xCE;
        }
        else if (attribute == "CF")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xCF;
        }
        else if (attribute == "D0")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xD0;
        }
        else if (attribute == "D1")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xD1;
        }
        else if (attribute == "DC")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xDC;
        }
        else if (attribute == "DD")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xDD;
        }
        else if (attribute == "DE")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xDE;
        }
        else if (attribute == "DF")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xDF;
        }
        else if (attribute == "E0")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE0;
        }
        else if (attribute == "E1")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE1_0xF1;
        }
        else if (attribute == "E2")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE2;
        }
        else if (attribute == "E3")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE3;
        }
        else if (attribute == "E4")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE4;
        }
        else if (attribute == "E5")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE5;
        }
        else if (attribute == "E6")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE6;
        }
        else if (attribute == "E7")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE7;
        }
        else if (attribute == "E8")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xAA_0xE8;
        }
        else if (attribute == "E9")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE9;
        }
        else if (attribute == "F0")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xF0;
        }
        else if (attribute == "F1")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xE1_0xF1;
        }
        else if (attribute == "F2")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xF2;
        }
        else if (attribute == "FA")
        {
            strDescription = ApplicationResources.SMART_Attribute_Name_0xFA;
        }
        else
        {
            // Fixed English text rather than a resource string, so it is not localised like the
            // others.
            strDescription = "Unknown Attribute";
        }
        
        return strDescription;
    }
    
    /// <summary>
    /// Tooltips are set up after InitializeComponent because they attach to buttons made there.
    /// They appear 1000 ms after hover, stay 5000 ms, and take 500 ms when moving between the two
    /// buttons.
    /// </summary>
    public SmartAttributesPanel(Form form)
    {
        ToolTip tooltips= null;
        bool success = false;
        
        try
        {
            this.Parent = form;
            this.InitializeComponent();
            
            tooltips= new ToolTip();
            tooltips.AutoPopDelay = 5000;
            tooltips.InitialDelay = 1000;
            tooltips.ReshowDelay = 500;
            tooltips.SetToolTip(this.btnExport, ApplicationResources.btnExport_Tooltip);
            tooltips.SetToolTip(this.btnRefresh, ApplicationResources.btnRefresh_Tooltip);
            
            success = true;
        }
        finally
        {
            // A throw from setup disposes the partly built panel before the exception leaves the
            // constructor.
            if (!success)
            {
                base.Dispose(true);
            }
        }
    }
}
