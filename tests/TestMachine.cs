// TestMachine: a temporary machine folder for tests.
//   using (TestMachine m = new TestMachine()) { ... }  copies stubs/sample to a temp folder and sets
//   SSDTOOLBOX_MACHINE to it (Dispose restores the variable and deletes the folder).
//   m.Folder, m.PathOf("disks/0.txt"); m.Set("machine.txt", "os", "WIN7") (null removes a key);
//   m.SetDisk(0, "frozen", "1"); m.WriteDisk(4, "bus=SATA\nmodel=INTEL SAMPLE SSD 040\n..."); m.RemoveDisk(3);
//   m.Read("disks/0.txt") -> key/value dictionary.
// Shared helpers (tests import them with `using static TestMachine;`): Drives(), Pump(), Scanned(),
// FindButton(), Answer(), AssertRightBorder().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestMachine : IDisposable
{
    public readonly string Folder;
    private readonly string previous_;

    /// <summary>
    /// The sample with disk 0 (IsIntel SSD, volume E:) made small: 32 MB, the volume's first 1024
    /// clusters used.
    /// </summary>
    public static TestMachine Small()
    {
        TestMachine m = new TestMachine();
        m.SetDisk(0, "sectors", "65536");
        m.SetDisk(0, "partition", "2048 63488");
        m.SetDisk(0, "used", "0-1023");
        return m;
    }

    public TestMachine()
    {
        Folder = Path.Combine(Path.GetTempPath(), "ssdtb-" + Guid.NewGuid().ToString("N"));
        Copy(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "stubs", "sample"), Folder);
        previous_ = Environment.GetEnvironmentVariable("SSDTOOLBOX_MACHINE");
        Environment.SetEnvironmentVariable("SSDTOOLBOX_MACHINE", Folder);
    }

    private static string SourceFile([CallerFilePath] string path = "")
    {
        return path;
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string dir in Directory.GetDirectories(from))
        {
            Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    public string PathOf(string relativeFile)
    {
        return Path.Combine(Folder, relativeFile);
    }

    public Dictionary<string, string> Read(string relativeFile)
    {
        return Machine.Read(relativeFile);
    }

    public void Set(string relativeFile, string key, string value)
    {
        Machine.Set(relativeFile, key, value);
    }

    public void SetDisk(int number, string key, string value)
    {
        Set("disks/" + number + ".txt", key, value);
    }

    public void WriteDisk(int number, string text)
    {
        File.WriteAllText(PathOf("disks/" + number + ".txt"), text);
    }

    public void RemoveDisk(int number)
    {
        File.Delete(PathOf("disks/" + number + ".txt"));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SSDTOOLBOX_MACHINE", previous_);
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>
    /// A fresh DriveManager that has scanned the machine folder's drives.
    /// </summary>
    public static DriveManager Drives()
    {
        DriveManager manager = new DriveManager();
        manager.CreateDriveCollection();
        return manager;
    }

    /// <summary>
    /// Runs the message loop until done() holds (at most 60 s) and asserts it.
    /// </summary>
    public static void Pump(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(60);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    public static void Pump(int ms)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        Pump(() => DateTime.Now >= end);
    }

    /// <summary>
    /// Shows the main window and waits until the drive scan that it starts has ended.
    /// </summary>
    public static MainForm Scanned(MainForm form)
    {
        form.Show();
        Pump(() => form.cbDrive.Items.Count > 0 && form.btnRefresh.Enabled);
        return form;
    }

    /// <summary>
    /// The light-gray border that a panel draws around its grid has its right edge.
    /// </summary>
    public static void AssertRightBorder(Control panel, Control grid)
    {
        using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(panel.Width, panel.Height))
        {
            panel.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, panel.Width, panel.Height));
            Assert.Equal(System.Drawing.Color.LightGray.ToArgb(), shot.GetPixel(grid.Right, grid.Top + 5).ToArgb());
        }
    }

    public static Button FindButton(Control parent, string text)
    {
        return parent.Controls.OfType<Button>().FirstOrDefault(b => b.Text == text && b.Visible);
    }

    /// <summary>
    /// Runs action while a timer hands each modal form that opens to answer (which must close it);
    /// returns how many were answered.
    /// </summary>
    public static int Answer(Action action, Action<Form> answer)
    {
        int answered = 0;
        using (Timer timer = new Timer())
        {
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None).ToArray())
                {
                    answered++;
                    answer(f);
                }
            };
            timer.Start();
            action();
        }
        return answered;
    }
}
