using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Grid in the look of the panels: white, borderless, read-only rows with light alternating
/// shading, Tahoma 9 pt, no row headers, no user resizing or adding of rows.
/// </summary>
public class StyledGrid : DataGridView
{
    public StyledGrid()
    {
        bool success = false;
        try
        {
            this.AutoGenerateColumns = false;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.RowHeadersVisible = false;
            this.ReadOnly = true;
            this.BackgroundColor = Color.White;
            this.BorderStyle = BorderStyle.None;
            this.GridColor = Color.LightGray;
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ColumnHeadersDefaultCellStyle.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(240, 244, 250);
            this.DefaultCellStyle.SelectionBackColor = Color.RoyalBlue;
            this.DefaultCellStyle.SelectionForeColor = Color.White;
            this.ShowCellToolTips = true;
            success = true;
        }
        finally
        {
            if (!success)
            {
                Dispose(true);
            }
        }
    }

    /// <summary>
    /// A read-only text column named name that shows the rows' property under header, at least
    /// minimumWidth pixels wide.
    /// </summary>
    protected DataGridViewTextBoxColumn NewColumn(string name, string property, string header, int minimumWidth)
    {
        DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();

        column.Name = name;
        column.DataPropertyName = property;
        column.HeaderText = header;
        column.MinimumWidth = minimumWidth;
        column.ReadOnly = true;
        return column;
    }
}
