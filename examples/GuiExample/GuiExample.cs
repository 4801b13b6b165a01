using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows the gui screens for the first IsIntel drive of the machine folder: the quick and full
/// diagnostic panels of both kinds in tabs, and buttons that open the three secure-erase prompts
/// (the rescan prompt is closed by this program after three seconds).
/// </summary>
static class GuiExample
{
    [STAThread]
    static void Main()
    {
        DriveManager manager = new DriveManager();
        manager.CreateDriveCollection();
        int index = manager.Drives.FindIndex(d => d.Info.IsIntel);
        if (index < 0)
        {
            Console.WriteLine("No IsIntel drive in the machine folder.");
            return;
        }
        DriveDescription info = manager.GetDrive(index).Info;
        string name = info.ModelNumber.Trim() + " (" + info.Letter.Trim() + ")";
        Image image = new Bitmap(60, 50);
        Graphics.FromImage(image).FillRectangle(Brushes.Silver, 4, 12, 52, 26);

        Form form = new Form();
        form.Text = "gui screens: " + name;
        form.ClientSize = new Size(540, 490);
        TabControl tabs = new TabControl();
        tabs.SetBounds(0, 0, 540, 460);
        tabs.TabPages.Add(Page("Quick", new gui.FastDiagnosticPanel(new ToolboxFunction_Diagnostic_Fast(manager, index), false, image, "SSD", name, 534, 100, 342)));
        tabs.TabPages.Add(Page("Full", new gui.FullDiagnosticPanel(new ToolboxFunction_Diagnostic_Full(manager, index), false, image, "SSD", name, 534, 100, 342)));
        tabs.TabPages.Add(Page("Quick (base)", new gui.DiagnosticPanel_Fast(new ToolboxFunction_Diagnostic_Fast(manager, index), false, image, "SSD", name, 534, 100, 342)));
        tabs.TabPages.Add(Page("Full (base)", new gui.DiagnosticPanel_Full(new ToolboxFunction_Diagnostic_Full(manager, index), false, image, "SSD", name, 534, 100, 342)));
        form.Controls.Add(tabs);

        FlowLayoutPanel buttons = new FlowLayoutPanel();
        buttons.SetBounds(0, 460, 540, 30);
        buttons.Controls.Add(PromptButton("Erase prompt", () => new gui.SecureErasePrompt()));
        buttons.Controls.Add(PromptButton("Still frozen prompt", () => new gui.SecureEraseStillFrozenPrompt()));
        buttons.Controls.Add(PromptButton("Rescan prompt", () => new gui.SecureEraseRescanPrompt()));
        form.Controls.Add(buttons);
        Application.Run(form);
    }

    static TabPage Page(string text, Control panel)
    {
        TabPage page = new TabPage(text);
        page.Controls.Add(panel);
        return page;
    }

    /// <summary>
    /// A button that shows the prompt as a dialog and prints the answer.
    /// </summary>
    static Button PromptButton(string text, Func<Form> create)
    {
        Button button = new Button();
        button.Text = text;
        button.AutoSize = true;
        button.Click += delegate
        {
            using (Form prompt = create())
            {
                Timer timer = new Timer();
                timer.Interval = 3000;
                timer.Tick += delegate { timer.Stop(); prompt.Close(); };
                if (!prompt.ControlBox)
                    timer.Start();
                Console.WriteLine(text + ": " + prompt.ShowDialog());
                timer.Dispose();
            }
        };
        return button;
    }
}
