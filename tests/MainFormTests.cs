/*
 * Drives the main window with real X input: MoveTo and Press send XTEST pointer motion and
 * button-1 events over one display connection shared by every test, flush them, and pump before
 * the next assertion. ClickAt builds a click from those two, usually at a control's centre taken
 * from Centre. Each test opens a TestMachine first and then the window through Open, which waits
 * for the drive scan and shifts the window so the controls it uses fall on the small virtual
 * screen. Field reads members declared on MastheadForm by reflection, for controls the form does
 * not expose.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TestMachine;

/// <summary>
/// The main window as a user drives it: the pointer and button presses are sent to the X server
/// (Xvfb) through the XTEST extension.
/// </summary>
public class MainFormTests
{
    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
    [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, uint delay);
    [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, uint delay);
    /// <summary>
    /// Opened once for the whole class with a null name, so Xlib takes the display from the DISPLAY
    /// environment variable.
    /// </summary>
    static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);

    static void MoveTo(Point p)
    {
        // Screen -1 moves the pointer on the current screen, and delay 0 sends the event at once;
        // XFlush pushes it out of Xlib's buffer so the window sees it during the Pump that
        // follows.
        XTestFakeMotionEvent(display, -1, p.X, p.Y, 0);
        XFlush(display);
        Pump(150);
    }

    static void Press(bool down)
    {
        // Button 1 is the primary button; down true sends the press and false the release.
        XTestFakeButtonEvent(display, 1, down, 0);
        XFlush(display);
        Pump(150);
    }

    static Point Centre(Control c)
    {
        // Converts the control's client centre to screen coordinates, which are what XTEST takes.
        // For example, a 100x30 button gives client point (50,15), then offset by where the
        // control sits on screen.
        return c.PointToScreen(new Point(c.Width / 2, c.Height / 2));
    }

    static void ClickAt(Point p)
    {
        // The move must come first because the button events land wherever the pointer currently
        // is.
        MoveTo(p);
        Press(true);
        Press(false);
    }

    static T Field<T>(object o, string name)
    {
        // Only fields declared on MastheadForm itself are found. An unknown name makes GetField
        // return null, and the GetValue call then throws.
        return (T)typeof(MastheadForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
    }

    /// <summary>
    /// Shows the main window on the sample machine and waits for the first drive scan. xvfb-run's
    /// screen is 640x480, smaller than the window, so it is placed to bring the part used on screen.
    /// </summary>
    static MainForm Open(int x, int y)
    {
        MainForm form = Scanned(new MainForm());
        // The window is moved only after the scan. With Open(-100, -150), screen point (0,0) is
        // window point (100,150).
        form.Location = new Point(x, y);
        Pump(500);
        return form;
    }

    [Fact]
    public void WindowOpensWithMastheadDriveListAndMainMenu()
    {
        using (new TestMachine())
        using (MainForm form = Open(-100, -150))
        {
            Assert.True(form.cbDrive.Visible && form.pnlMain.Visible);
            // Only one of the MainFormPanel pages is shown at a time.
            Assert.Equal(1, form.Controls.OfType<MainFormPanel>().Count(p => p.Visible));
            // The main panel sits below the drive list and ends inside the client area.
            Assert.True(form.pnlMain.Top > form.cbDrive.Bottom && form.pnlMain.Bottom <= form.ClientSize.Height);
            Assert.Equal("INTEL SAMPLE SSD 080", form.Manager.GetDrive(form.cbDrive.SelectedIndex).Info.ModelNumber);
            Assert.NotNull(FindButton(form.pnlMain, ApplicationResources.btnExit_Text));
        }
    }

    [Fact]
    public void RefreshShowsTheIndicatorWhileScanningAndListsANewDrive()
    {
        using (TestMachine m = new TestMachine())
        using (MainForm form = Open(-100, -150))
        {
            // Adds a fifth disk to the four of the sample machine, so the list must grow to 5
            // after the refresh.
            m.WriteDisk(4, "bus=USB\nmodel=INTEL SAMPLE SSD 040\nsectors=78165360\nssd=1\n");
            bool indicator = false;
            // Runs when the scan starts, so it records whether the indicator replaced the refresh
            // button at that moment.
            form.cbDrive.BeginDriveScan += delegate { indicator = form.progressIndicator.Visible && !form.btnRefresh.Visible; };
            ClickAt(Centre(form.btnRefresh));
            Pump(() => form.cbDrive.Items.Count == 5 && form.btnRefresh.Visible);
            Assert.True(indicator);
            Assert.False(form.progressIndicator.Visible);
            // The new USB disk is listed at index 3, not at its disk number 4.
            Assert.Equal("No Partition : INTEL SAMPLE SSD 040", form.Manager.ToString(3));

            // A scan that fails shows its error and lists no drives from the scan before.
            m.SetDisk(4, "port", "x");
            // Answer runs the click and closes every box that appears; the count must be exactly
            // 1, the scan's error box.
            Assert.Equal(1, Answer(delegate
            {
                ClickAt(Centre(form.btnRefresh));
                Pump(() => form.btnRefresh.Visible);
            }, delegate(Form box) { box.Close(); }));
            Assert.Empty(form.cbDrive.Items);
        }
    }

    [Fact]
    public void HoverShowsTheButtonsDescriptionAndTheMainTextReturns()
    {
        using (new TestMachine())
        using (MainForm form = Open(-100, -150))
        {
            // Joins the text of every visible description box, so two boxes showing at once would
            // fail the comparisons below.
            Func<string> shown = () => string.Join("|", form.pnlMain.Controls.OfType<StyledDisplayBox>().Where(b => b.Visible).Select(b => b.Text));

            MoveTo(Centre(FindButton(form.pnlMain, ApplicationResources.btnSmartAttributes_Text)));
            Assert.Equal(ApplicationResources.btnSmartAttributes_Description, shown());
            MoveTo(new Point(0, 0));
            // The long pump leaves time for the default description to come back after the pointer
            // has left the button.
            Pump(1300);
            Assert.Equal(ApplicationResources.DefaultDescription, shown());
        }
    }

    [Fact]
    public void EachButtonTheDriveAllowsOpensItsPanelAndBackReturns()
    {
        using (TestMachine m = new TestMachine())
        {
            m.SetDisk(3, "model", "INTEL SAMPLE SAS 300");
            using (MainForm form = Open(-100, -150))
            {
                // Only enabled buttons count; for the first drive, five are enabled.
                Button[] buttons = form.pnlMain.Controls.OfType<StyledButton210>().Where(b => b.Enabled).ToArray();
                Assert.Equal(5, buttons.Length);
                foreach (Button button in buttons)
                {
                    ClickAt(Centre(button));
                    // Single fails unless exactly one other page replaced the main panel.
                    MainFormPanel panel = form.Controls.OfType<MainFormPanel>().Single(p => p.Visible);
                    Assert.NotSame(form.pnlMain, panel);
                    ClickAt(Centre(FindButton(panel, ApplicationResources.btnBack_MainMenu)));
                    Assert.True(form.pnlMain.Visible);
                }
                // An IsIntel drive that is not connectable (the SAS disk, after a connectable one) allows none.
                form.cbDrive.SelectedIndex = 2;
                Assert.Empty(form.pnlMain.Controls.OfType<StyledButton210>().Where(b => b.Enabled));
            }
        }
    }

    [Fact]
    public void TitleBarDragMovesAndGripResizes()
    {
        using (new TestMachine())
        using (MainForm form = Open(0, 0))
        {
            // With the window at (0,0), screen and window coordinates match, so (200,10) is on the
            // title bar. Dragging by (30,20) moves the window from (0,0) to (30,20).
            MoveTo(new Point(200, 10));
            Press(true);
            MoveTo(new Point(230, 30));
            Press(false);
            Assert.Equal(new Point(30, 20), form.Location);

            // Moves the window up and left so its bottom-right resize grip falls inside the
            // 640x480 screen.
            form.Location = new Point(-200, -200);
            Size size = form.Size;
            MoveTo(Centre(Field<PictureBox>(form, "imgResize")));
            Press(true);
            // Dragging 40 right and 20 down past the window's corner must grow the size by exactly
            // that amount.
            MoveTo(new Point(form.Right + 40, form.Bottom + 20));
            Press(false);
            Assert.Equal(new Size(size.Width + 40, size.Height + 20), form.Size);
        }
    }

    /// <summary>
    /// Without a window manager X cannot maximize or minimize a window, so this runs on a form
    /// whose window is not made yet, where the states are the form's own.
    /// </summary>
    [Fact]
    public void MaximizeRestoresAndMinimizes()
    {
        using (new TestMachine())
        using (MainForm form = new MainForm())
        {
            MethodInfo maximize = typeof(MastheadForm).GetMethod("imgMaximize_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            // Calls the private handler with a null sender; the second call toggles back to
            // Normal.
            maximize.Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            Assert.False(Field<PictureBox>(form, "imgResize").Visible);
            maximize.Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            typeof(MastheadForm).GetMethod("imgMinimize_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal(FormWindowState.Minimized, form.WindowState);
        }
    }

    [Fact]
    public void ExitClosesAndTheCloseIconWaitsForTheDiagnostics()
    {
        using (TestMachine m = new TestMachine())
        {
            // Not in a using block, because clicking Exit disposes the form.
            MainForm form = Open(-100, -150);
            ClickAt(Centre(FindButton(form.pnlMain, ApplicationResources.btnExit_Text)));
            Pump(300);
            Assert.True(form.IsDisposed);

            form = Open(-100, 0);
            int tickedOn = 0;
            // While diagnostics run, closing only hides the window; it is disposed once
            // DiagnosticsRunning turns false.
            form.DiagnosticsRunning = true;
            ClickAt(Centre(form.imgClose));
            // The closing ticks, which close the window, run on the window's thread.
            form.timer.Elapsed += delegate { tickedOn = Thread.CurrentThread.ManagedThreadId; };
            Pump(300);
            Assert.False(form.Visible || form.IsDisposed);
            form.DiagnosticsRunning = false;
            Pump(300);
            Assert.True(form.IsDisposed);
            // The Elapsed handler was attached after the click, so it records the thread of a
            // later closing tick.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, tickedOn);

            // Closing while the drives are scanned stops the scan before all 204 are described.
            form = Open(-100, 0);
            // Writes disks 4 to 203, which with the sample's four makes 204 drives to scan.
            for (int n = 4; n < 204; n++)
            {
                m.WriteDisk(n, "bus=SAS\nmodel=SAMPLE SAS\n");
            }
            bool ended = false;
            form.cbDrive.RefreshDriveScan += delegate { ended = true; };
            // Starts the scan and closes at once. The wait needs both the scan's end event and the
            // disposal.
            form.cbDrive.ReadDrives();
            form.imgClose_Click(form.imgClose, EventArgs.Empty);
            Pump(() => ended && form.IsDisposed);
            Assert.True(form.Manager.Drives.Count < 204);
        }
    }

    [Fact]
    public void PromptAnswersOkForYesAndCancelForNo()
    {
        foreach (bool yes in new[] { true, false })
        {
            using (PromptForm prompt = new PromptForm("above", "inside", "below", "Yes", "No"))
            {
                prompt.Show();
                Pump(200);
                Control panel = prompt.Controls.OfType<TrimPromptPanel>().Single();
                // The texts are sorted, so the layout order of the labels does not matter.
                Assert.Equal(new[] { "above", "below", "inside" }, panel.Controls.OfType<Control>().Where(c => !(c is Button)).Select(c => c.Text).OrderBy(t => t));
                // The title-bar drag moves the prompt by the pointer's move.
                prompt.Location = new Point(0, 0);
                // The prompt is at (0,0), so (100,10) is on its title bar and the drag moves it to
                // (30,20).
                MoveTo(new Point(100, 10));
                Press(true);
                MoveTo(new Point(130, 30));
                Press(false);
                Assert.Equal(new Point(30, 20), prompt.Location);
                ClickAt(Centre(FindButton(panel, yes ? "Yes" : "No")));
                // Yes maps to OK and No to Cancel.
                Assert.Equal(yes ? DialogResult.OK : DialogResult.Cancel, prompt.DialogResult);
            }
        }
    }
}
