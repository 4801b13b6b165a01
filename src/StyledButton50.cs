using System;
using System.Drawing;
using System.Windows.Forms;

/**********************************************************************************************//**
* @class    StyledButton50
*
* @brief    Form button 50.
*************************************************************************************************/
public class StyledButton50 : StyledButton
{
    /**********************************************************************************************//**
     * @fn  public StyledButton50(string text) : base(text)
     *
     * @brief   Constructor
     *
     * @param   text    The text.
     *************************************************************************************************/
    public StyledButton50(string text) : base(text)
    {
        bool fSuccess = false;
        try
        {
            // Set Size
            this.Size = new Size(50, 25);

            // The normal image is set here and swapped by the hover handlers, so both handlers
            // must use the same 50-pixel image pair.
            this.BackgroundImage = ApplicationResources.button50_normal;
            this.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            // Event handlers
            this.MouseEnter += new EventHandler(Button_MouseEnter50);
            // The handlers are static and use the sender, so they work only when the sender is a
            // Button.
            this.MouseLeave += new EventHandler(Button_MouseLeave50);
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
    * @fn  public static void StyledButton50.Button_MouseEnter50(object sender, EventArgs e)
    *
    * @brief    Executes the mouse enter action.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    public static void Button_MouseEnter50(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button50_highlight;
    }

    /**********************************************************************************************//**
    * @fn  public static void StyledButton50.Button_MouseLeave50(object sender, EventArgs e)
    *
    * @brief    Executes the mouse leave action.
    *
    * @param    sender  Source of the event.
    * @param    e       Event information.
    *************************************************************************************************/
    public static void Button_MouseLeave50(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = ApplicationResources.button50_normal;
    }
}
