using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Grid of the diagnostic panels: one row per diagnostic with its name, status and action.
/// </summary>
public class DiagnosticGrid : StyledGrid
{
    private BindingList<DiagnosticWrapper> bindingList_ = new BindingList<DiagnosticWrapper>();

    public IList<DiagnosticWrapper> Diagnostics
    {
        get { return bindingList_; }
    }

    public void Add(DiagnosticWrapper diagnostic)
    {
        bindingList_.Add(diagnostic);
    }

    /// <summary>
    /// Status and action read green for a passed row and red for a failed one, as ToolsGrid
    /// colours its action; the selected row takes the same colour as its background.
    /// </summary>
    private void ColorCells(object sender, DataGridViewCellFormattingEventArgs e)
    {
        string action = bindingList_[e.RowIndex].Action;
        Color color = Color.RoyalBlue;

        if (action == ApplicationResources.DiagnosticAction_Pass)
        {
            color = Color.Green;
        }
        else if (!string.IsNullOrEmpty(action))
        {
            color = Color.Red;
        }
        // The name column and a row without an action keep the default text colour.
        if (e.ColumnIndex > 0 && color != Color.RoyalBlue)
        {
            e.CellStyle.ForeColor = color;
        }
        e.CellStyle.SelectionBackColor = color;
    }

    public DiagnosticGrid()
    {
        Size = new Size(691, 212);
        Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        MultiSelect = false;
        Columns.Add(NewColumn("nameColumn_", "Name", ApplicationResources.DiagnosticGrid_Text_Name, 200));
        Columns.Add(NewColumn("statusColumn_", "Status", ApplicationResources.ToolsGrid_Text_Status, 200));
        Columns.Add(NewColumn("actionColumn_", "Action", ApplicationResources.ToolsGrid_Text_Action, 200));
        Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        CellFormatting += new DataGridViewCellFormattingEventHandler(ColorCells);
        DataSource = bindingList_;
    }
}
