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
        int index = -1;
        // The first IsIntel drive: the last one found counting down
        for (int i = manager.Drives.Count - 1; i >= 0; i--)
        {
            if (manager.Drives[i].Info.IsIntel)
            {
                index = i;
            }
        }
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
        buttons.Controls.Add(PromptButton("Erase prompt", ShowDrive(new gui.SecureErasePrompt().prompt_erase, image, name)));
        buttons.Controls.Add(PromptButton("Still frozen prompt", ShowDrive(new gui.SecureEraseStillFrozenPrompt().prompt, image, name)));
        buttons.Controls.Add(PromptButton("Rescan prompt", new gui.SecureEraseRescanPrompt()));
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
    /// Fills a prompt's drive strip as the host does, with what the diagnostic screens show, and
    /// gives the prompt's form.
    /// </summary>
    static Form ShowDrive(controls.Prompt prompt, Image image, string name)
    {
        prompt.DriveImage = image;
        prompt.DriveText = "SSD";
        prompt.DriveDescription = name;
        return prompt.ParentForm;
    }

    /// <summary>
    /// A button that shows the prompt as a dialog and prints the answer.
    /// </summary>
    static Button PromptButton(string text, Form prompt)
    {
        Button button = new Button();
        button.Text = text;
        button.AutoSize = true;
        button.Tag = prompt;
        button.Click += ShowPrompt;
        return button;
    }

    /// <summary>
    /// Shows the button's prompt; one without a control box is closed after three seconds.
    /// </summary>
    static void ShowPrompt(object sender, EventArgs e)
    {
        Button button = (Button)sender;
        Form prompt = (Form)button.Tag;
        Timer timer = new Timer();
        timer.Interval = 3000;
        timer.Tag = prompt;
        timer.Tick += ClosePrompt;
        if (!prompt.ControlBox)
        {
            timer.Start();
        }
        Console.WriteLine(button.Text + ": " + prompt.ShowDialog());
        timer.Dispose();
    }

    static void ClosePrompt(object sender, EventArgs e)
    {
        Timer timer = (Timer)sender;
        timer.Stop();
        ((Form)timer.Tag).Close();
    }
}
