/*
 * Abstract flat button base with a hand cursor and Tahoma font; LinkDescription ties it to another
 * control whose Text switches between two strings as the mouse enters and leaves. If setup throws,
 * the button is disposed and the exception is rethrown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

/// <summary>
/// StyledButton class represents a customized Button.
/// </summary>
public abstract class StyledButton : Button
{
    /// <summary>
    /// Null until LinkDescription runs; the hover handlers do nothing while it is null.
    /// </summary>
    Control displayControl_;
    string mouseEnterText_;
    string mouseLeaveText_;

    public StyledButton(string text)
    {
        try
        {
            this.Text = text;
            this.Cursor = Cursors.Hand;
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;            
            this.Font = new System.Drawing.Font("Tahoma", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));      
            this.UseVisualStyleBackColor = true;
        }
        catch
        {
            this.Dispose(true);
            throw;
        }
    }

    private void StyledButton_MouseEnter(object sender, EventArgs e)
    {
        if (this.displayControl_ != null)
        {
            this.displayControl_.Text = mouseEnterText_;
        }
    }

    private void StyledButton_MouseLeave(object sender, EventArgs e)
    {
        if (this.displayControl_ != null)
        {
            this.displayControl_.Text = mouseLeaveText_;
        }
    }

    public void LinkDescription(Control displayControl, string mouseEnterText, string mouseLeaveText)
    {
        this.displayControl_ = displayControl;
        this.mouseEnterText_ = mouseEnterText;
        this.mouseLeaveText_ = mouseLeaveText;
        // The handlers read the fields when the event fires, so a later call replaces the linked
        // control and both texts.
        this.MouseEnter += new EventHandler(this.StyledButton_MouseEnter);
        this.MouseLeave += new EventHandler(this.StyledButton_MouseLeave);
    }
}
