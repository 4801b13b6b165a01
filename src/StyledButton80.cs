/*
 * Fixed 80 by 25 styled button anchored bottom-right whose background image switches between
 * normal and highlight resources on hover.
 */
using System;
using System.Windows.Forms;

public class StyledButton80 : StyledButton
{
    public StyledButton80(string text) : base(text)
    {
        try
        {
            this.Size = new System.Drawing.Size(80, 25);
            this.BackgroundImage = ApplicationResources.button80_normal;  
            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.MouseEnter+=new EventHandler(Button_MouseEnter80);
            this.MouseLeave+=new EventHandler(Button_MouseLeave80);
        }
        catch
        {
            this.Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// Static so other buttons can attach it; the sender must be a Button, since the as-cast gives
    /// null otherwise and the property access throws.
    /// </summary>
    public static void Button_MouseEnter80(Object sender, EventArgs e)
    {    
        (sender as Button).BackgroundImage = ApplicationResources.button80_highlight;
    }

    public static void Button_MouseLeave80(Object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button80_normal;
    }
}
