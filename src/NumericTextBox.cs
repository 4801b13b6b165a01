using System;
using System.Windows.Forms;

/// <summary>
/// Text box that only accepts typed digits and backspace.
/// </summary>
public class NumericTextBox : TextBox
{
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        // Allow digits and backspace only.
        if (Char.IsDigit(e.KeyChar))
        {
        }
        else if (e.KeyChar == '\b')
        {
            // do nothing, we want to allow '\b', which is the backspace char
        }
        else
        {
            // Every other key is marked handled, so it never reaches the text; pasted text is not
            // filtered here.
            e.Handled = true;
        }
    }
}
