/// <summary>
/// Question dialog: text above, scrolling text, text below, an OK (yes) and a Cancel (no) button.
/// </summary>
public class PromptForm : TrimPromptForm
{
    public PromptForm(string above, string inside, string below, string yesText, string noText)
        : base(above, inside, below, yesText, noText)
    {
    }
}
