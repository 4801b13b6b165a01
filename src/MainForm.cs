/*
 * Builds the main window's eight panels, gives each the area below the masthead's divider, and
 * shows one at a time. DisplayPanel picks that one by matching the MainFormPanels value with the
 * panel's position in the Panels array. Once the panels are in place, the drive combo box, its
 * label and the divider are made visible. The drive list is read when the form loads. Panels can
 * post configuration statuses to each other through RaiseConfigurationStatusEvent and the
 * UpdateConfigurationStatus event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IntelSSDConfigurationToolkit.Applications;

/// <summary>
/// The main window: the masthead and drive list of MastheadForm, and below them one panel at a
/// time.
/// </summary>
public class MainForm : MastheadForm
{
    /// <summary>
    /// Keep these in the same order as the array in Panels. DisplayPanel compares each value's
    /// integer with an array index, so SmartAttributePanel (2) selects pnlSmartAttributes at index
    /// 2.
    /// </summary>
    public enum MainFormPanels
    {
        MainPanel,
        DriveInformationPanel,
        SmartAttributePanel,
        FastDiagnosticPanel,
        FullDiagnosticPanel,
        ToolsPanel,
        SystemConfigurationsPanel,
        TrimSchedulerPanel
    }

    public delegate void UpdateConfigurationStatusHandler(object sender, int RowIndex, DiagnosticStatus Status);
    public event UpdateConfigurationStatusHandler UpdateConfigurationStatus;

    public MainFormPanel pnlMain;
    public MainFormPanel pnlDriveInformation;
    public MainFormPanel pnlSmartAttributes;
    public MainFormPanel pnlFastDiagnostic;
    public MainFormPanel pnlFullDiagnostic;
    public MainFormPanel pnlTools;
    public MainFormPanel pnlSystemConfigurations;
    public MainFormPanel pnlTrimScheduler;

    public MainForm()
    {
        // ToolsPanel listens for the statuses that SystemConfigurationsPanel reports while it is
        // built, so it comes first.
        pnlMain = new MainPanel(this);
        pnlDriveInformation = new DriveInformationPanel(this);
        pnlSmartAttributes = new SmartAttributesPanel(this);
        pnlFastDiagnostic = new FastDiagnosticPanel(this);
        pnlFullDiagnostic = new FullDiagnosticPanel(this);
        pnlTools = new ToolsPanel(this);
        pnlSystemConfigurations = new SystemConfigurationsPanel(this);
        pnlTrimScheduler = new TrimSchedulerPanel(this);

        foreach (MainFormPanel panel in Panels())
        {
            // Each panel fills the client area below the divider with a 1-pixel margin. For a
            // divider bottom of 80 and a client height of 500, the top is 81 and the height is
            // 418. Anchoring on all four sides keeps that margin when the form is resized.
            panel.Location = new Point(1, imgDivider.Bottom + 1);
            panel.Size = new Size(ClientSize.Width - 2, ClientSize.Height - imgDivider.Bottom - 2);
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
        DisplayPanel(MainFormPanels.MainPanel);

        cbDrive.Visible = true;
        txtSelectDrive.Visible = true;
        imgDivider.Visible = true;
        // Passing true selects the first IsIntel drive that can be connected.
        Load += delegate { RefreshDriveList(true); };
    }

    private MainFormPanel[] Panels()
    {
        return new MainFormPanel[] { pnlMain, pnlDriveInformation, pnlSmartAttributes, pnlFastDiagnostic,
            pnlFullDiagnostic, pnlTools, pnlSystemConfigurations, pnlTrimScheduler };
    }

    /// <summary>
    /// Shows the given panel and hides the others.
    /// </summary>
    public void DisplayPanel(MainFormPanels panel)
    {
        MainFormPanel[] panels = Panels();
        for (int i = 0; i < panels.Length; i++)
        {
            // Every panel is assigned a value, so at most one stays visible. A value outside the
            // enum hides all of them.
            panels[i].Visible = (i == (int)panel);
        }
    }

    /// <summary>
    /// Scans the drives again; selectFirstIntel selects the first IsIntel, connectable drive.
    /// </summary>
    public void RefreshDriveList(bool selectFirstIntel)
    {
        cbDrive.ReadDrives(selectFirstIntel);
    }

    public void RaiseConfigurationStatusEvent(object sender, int RowIndex, DiagnosticStatus Status)
    {
        // The handler is copied to a local so it cannot become null between the check and the
        // call.
        UpdateConfigurationStatusHandler handler = UpdateConfigurationStatus;
        if (handler != null)
        {
            handler(sender, RowIndex, Status);
        }
    }
}
