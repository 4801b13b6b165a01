/*
 * Borderless white label in 9.75-point Tahoma that stretches horizontally with its parent; if
 * setup throws, the label is disposed before the exception propagates.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// StyledDisplayBox class represents a highly customized Label.
/// </summary>
public class StyledDisplayBox : Label
{
    public StyledDisplayBox()
    {
        try
        {
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.BackColor = Color.White;
            this.BorderStyle = BorderStyle.None;
            this.Cursor = Cursors.Arrow;
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        }
        catch
        {
            this.Dispose(true);
            throw;
        }
    }
}
