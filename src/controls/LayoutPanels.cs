using System.Windows.Forms;

namespace controls
{
    /// <summary>
    /// Table layout of the gui screens; rows and columns come from the screens' resources.
    /// </summary>
    public class CustomTableLayoutPanel : TableLayoutPanel
    {
    }

    /// <summary>
    /// Flow layout of the gui screens' button rows.
    /// </summary>
    public class CustomFlowLayoutPanel : FlowLayoutPanel
    {
    }
}
