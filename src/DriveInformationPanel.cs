/*
 * Shows a two-column property and value grid for the drive picked in the parent form's drive combo
 * box. RefreshInformation rebuilds the grid on each selection change, and InitializeComponent
 * hooks it to that event. Most rows come from the drive's stored description and supported
 * functions; only the security-supported row reads the IDENTIFY buffer just fetched.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Shows the identify data of the drive selected in the parent form's drive list, one row per
/// field. The grid is filled again whenever the selection changes.
/// </summary>
public unsafe class DriveInformationPanel : MainFormPanel
{
    protected System.Windows.Forms.Label lblGridHeader;
    protected System.Windows.Forms.Button btnBack;

    public DataGridView driveInformationGrid;

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // The rectangle starts one pixel left of the grid and is one pixel wider, so it draws a
        // light gray border around the grid.
        e.Graphics.DrawRectangle(Pens.LightGray, driveInformationGrid.Left - 1, driveInformationGrid.Top, driveInformationGrid.Width + 1, driveInformationGrid.Height);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();

        this.lblGridHeader = new StyledLabel(ApplicationResources.btnDriveInformation_Text);
        this.lblGridHeader.Location = new Point(16, 26);
        this.Controls.Add(this.lblGridHeader);

        this.driveInformationGrid = new StyledGrid();
        this.driveInformationGrid.Location = new Point(18, 48);
        this.driveInformationGrid.Size = new Size(691, 213);
        this.driveInformationGrid.Columns.Add("propertyColumn_", "Property");
        this.driveInformationGrid.Columns.Add("valueColumn_", "Value");
        this.driveInformationGrid.Columns[0].Width = 185;
        this.driveInformationGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.Controls.Add(this.driveInformationGrid);

        ParentForm.cbDrive.SelectedIndexChanged += RefreshInformation;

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
    /// Model, serial, firmware, capacity, LBA count, bus, letter and partition come from the drive's
    /// description; security support from a fresh IDENTIFY DEVICE. The grid stays empty when no
    /// drive is selected or the identify fails.
    /// </summary>
    private void RefreshInformation(object sender, EventArgs e)
    {
        byte[] identify = new byte[512];
        bool identified = false;

        // Clearing comes first so that a deselection or a failed identify leaves no rows from the
        // previously selected drive.
        this.driveInformationGrid.Rows.Clear();

        if (ParentForm.cbDrive.SelectedIndex > -1)
        {
            // The combo box index is used directly as the index into the manager's Drives list.
            Drive SelectedDrive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);

            // The array is pinned so IdentifyDevice can write through the pointer, and the bytes
            // stay in identify for the rows below.
            fixed (byte* data = identify)
            {
                identified = SelectedDrive.IdentifyDevice(data);
            }

            // Word 128 bit 0: security supported.
            if (identified)
            {
                AddRow("Model", SelectedDrive.Info.ModelNumber);
                AddRow("Serial Number", SelectedDrive.Info.SerialNumber);
                AddRow("Firmware", SelectedDrive.Info.Firmware);
                // The "f" format gives two decimals in the current culture, so a capacity of
                // 120.034 shows as 120.03.
                AddRow("Capacity", string.Format("{0:f}", SelectedDrive.Info.Capacity) + " " + ApplicationResources.ColorDriveComboBox_Text_Gigabyte);
                AddRow("LBA Count", SelectedDrive.Info.MaxLBA + "");
                AddRow("Bus", SelectedDrive.Info.Bus);
                AddRow("Drive Letter", SelectedDrive.Info.Letter);
                AddRow("Partition", YesNo(SelectedDrive.Info.HasPartition));
                AddRow("SMART Supported", YesNo(SelectedDrive.SupportedFunctions.Smart));
                AddRow("TRIM Supported", YesNo(SelectedDrive.Info.IsTrimmable));
                // Word 128 is bytes 256 and 257, low byte first, so its bit 0 is bit 0 of byte
                // 256.
                AddRow("Security Supported", YesNo((identify[256] & 0x01) != 0));
                AddRow("Security Frozen", YesNo(SelectedDrive.Info.IsSecurityFrozen));
            }
        }
    }

    private void AddRow(string property, string value)
    {
        this.driveInformationGrid.Rows.Add(property, value);
    }

    private string YesNo(bool value)
    {
        return value ? "Yes" : "No";
    }

    public DriveInformationPanel(Form form)
    {
        bool success = false;

        try
        {
            // InitializeComponent subscribes to ParentForm.cbDrive, so Parent is assigned before
            // it runs.
            this.Parent = form;
            this.InitializeComponent();

            success = true;
        }
        finally
        {
            // If InitializeComponent throws, the panel disposes itself before the exception
            // propagates.
            if (!success)
            {
                base.Dispose(true);
            }
        }
    }
}
