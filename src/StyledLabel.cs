using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Header label of the panels: bold Tahoma 9.75 pt on white, sized to its text.
/// </summary>
public class StyledLabel : Label
{
    public StyledLabel(string text)
    {
        bool success = false;
        try
        {
            this.Text = text;
            this.AutoSize = true;
            this.BackColor = Color.White;
            this.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            success = true;
        }
        finally
        {
            if (!success) Dispose(true);
        }
    }
}
