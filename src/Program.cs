/*
 * Turns on visual styles and GDI text rendering, then runs MainForm's message loop until it
 * closes.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Starts the toolbox.
/// </summary>
static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MainForm());
    }
}
