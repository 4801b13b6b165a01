using System;
using System.Drawing;
using System.Windows.Forms;

/**********************************************************************************************//**
* @class    StyledButton210
*
* @brief    Form button 210.
*************************************************************************************************/
public class StyledButton210 : StyledButton
{
    /**********************************************************************************************//**
    * @fn  public StyledButton210(string text) : base(text)
    *
    * @brief    Constructor
    *
    * @param    text    The text.
    *************************************************************************************************/
    public StyledButton210(string text) : base(text)
    {
        bool fSuccess = false;
        try
        {
            // Set Size
            this.Size = new Size(210, 25);

            // Same pattern as the 50-pixel button, with a 210 by 25 size and its own normal and
            // highlight images.
            this.BackgroundImage = ApplicationResources.button210_normal;
            // Anchored top-left by default; callers such as DiagnosticPanel replace this anchor
            // after construction.
            this.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            // Event handlers
            this.MouseEnter += new EventHandler(Button_MouseEnter210);
            this.MouseLeave += new EventHandler(Button_MouseLeave210);
            fSuccess = true;
        }
        finally
        {
            if (!fSuccess)
            {
                // Disposes the partly built button so a failed constructor leaves no live handle
                // behind.
                Dispose();
            }
        }
    }

    /**********************************************************************************************//**
    * @fn  public static void StyledButton210.Button_MouseEnter210(object sender, EventArgs e)
    *
    * @brief    Executes the 'mouse enter' action.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    public static void Button_MouseEnter210(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button210_highlight;
    }

    /**********************************************************************************************//**
    * @fn  public static void StyledButton210.Button_MouseLeave210(object sender, EventArgs e)
    *
    * @brief    Executes the 'mouse leave' action.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    public static void Button_MouseLeave210(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button210_normal;
    }
}
