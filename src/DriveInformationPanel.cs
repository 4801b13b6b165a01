using System.Windows.Forms;

/// <summary>
/// Panel with a grid of the selected drive's identify data.
/// </summary>
public class DriveInformationPanel : MainFormPanel
{
    public DataGridView driveInformationGrid;

    public DriveInformationPanel(Form form)
    {
        this.Parent = form;
        driveInformationGrid = new StyledGrid();
        Controls.Add(driveInformationGrid);
    }
}
