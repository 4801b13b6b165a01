/*
 * A radio button that sets its text, a hand cursor, a 9-point Tahoma font, the visual-style back
 * color and a 200 by 20 size in its constructor, and disposes itself if any of that setup throws.
 */
using System.Windows.Forms;
using System.Drawing;

public class StyledRadioButton : RadioButton
{
    private Control displayControl_;

    public StyledRadioButton(string text)
    {
        bool success = false;
        try
        {
            this.Text = text;
            this.Cursor = Cursors.Hand;
            this.Font = new Font("Tahoma", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.UseVisualStyleBackColor = true;
            this.Size = new Size(200, 20);
            success = true;
        }

        finally
        {
            if (!success) Dispose(true);
        }
    }
}
