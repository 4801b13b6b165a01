using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Base of the panels that MainForm shows one at a time below the masthead.
/// </summary>
public class MainFormPanel : Panel
{
    /// <summary>
    /// The panels place and anchor their controls for this size, so it is set before they do.
    /// </summary>
    public MainFormPanel()
    {
        Size = new Size(720, 300);
    }

    /// <summary>
    /// The main window that holds this panel.
    /// </summary>
    public new MainForm ParentForm
    {
        get { return Parent as MainForm; }
    }

    /// <summary>
    /// Shows the main menu panel.
    /// </summary>
    public void DisplayMainPanel()
    {
        ParentForm.DisplayPanel(MainForm.MainFormPanels.MainPanel);
    }

    public void DisplayMainPanel(object sender, EventArgs e)
    {
        DisplayMainPanel();
    }
}
