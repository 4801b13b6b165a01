/*
 * Tests the Trim Scheduler panel by setting its private controls through reflection and clicking
 * Add and Remove as a user would. SchedulerPanel wraps the panel. Open scans the drives and shows
 * the page. Add fills in time, interval, days, week and drive scope, then clicks Add, adding to
 * Prompts the number of boxes it answered OK. Remove selects one grid row and clicks Remove.
 * Schedules are kept as Module1 tasks, so a second MainForm on the same machine folder lists the
 * ones left before.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static TestMachine;

public class TrimSchedulerTests
{
    /// <summary>
    /// The main window's Trim Scheduler panel once the drive list is read from the machine folder;
    /// its controls are set and clicked as a user does, and each prompt is answered OK.
    /// </summary>
    private class SchedulerPanel
    {
        /// <summary>
        /// Adds up, over every Add call, the prompts that Answer closed.
        /// </summary>
        public int Prompts;
        private MainFormPanel panel_;

        public static SchedulerPanel Open(MainForm form)
        {
            SchedulerPanel panel = new SchedulerPanel();

            // The scan must finish before the page is shown, so its drive choices exist.
            Scanned(form).DisplayPanel(MainForm.MainFormPanels.TrimSchedulerPanel);
            panel.panel_ = form.pnlTrimScheduler;
            return panel;
        }

        /// <summary>
        /// One of the panel's controls, by the name of its field.
        /// </summary>
        private T Field<T>(string name)
        {
            // Only non-public instance fields declared on TrimSchedulerPanel are found; an unknown
            // name makes GetValue throw.
            return (T)typeof(TrimSchedulerPanel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel_);
        }

        public TrimScheduleGrid Grid { get { return Field<TrimScheduleGrid>("gridScheduled"); } }
        public Color HourColor { get { return Field<TextBox>("txtHour").BackColor; } }
        public Color MinuteColor { get { return Field<TextBox>("txtMinute").BackColor; } }
        public bool DayWarning { get { return Field<Label>("lblMissingDay").Visible; } }

        /// <summary>
        /// interval 0 daily, 1 weekly, 2 monthly; days bit 0 Sunday; week 0 first .. 4 last.
        /// </summary>
        public void Add(string hour, string minute, bool pm, int interval, byte days, int week, bool allDrives)
        {
            // The order matches the day bits, bit 0 Sunday through bit 6 Saturday.
            string[] boxes = { "chSunday", "chMonday", "chTuesday", "chWednesday", "chThursday", "chFriday", "chSaturday" };

            Field<TextBox>("txtHour").Text = hour;
            Field<TextBox>("txtMinute").Text = minute;
            Field<RadioButton>(pm ? "btnPM" : "btnAM").Checked = true;
            // PerformClick, unlike setting Checked, raises the button's Click event.
            Field<RadioButton>(new string[] { "btnDaily", "btnWeekly", "btnMonthly" }[interval]).PerformClick();
            for (int i = 0; i < 7; i++)
            {
                // For example, days 0x22 sets bits 1 and 5, checking Monday and Friday.
                Field<CheckBox>(boxes[i]).Checked = (days & (1 << i)) != 0;
            }
            Field<RadioButton>(new string[] { "btnFirst", "btnSecond", "btnThird", "btnFourth", "btnLast" }[week]).Checked = true;
            Field<RadioButton>(allDrives ? "btnAllDrives" : "btnSelectedDrive").Checked = true;
            Prompts += Answer(Field<Button>("btnAdd").PerformClick, delegate(Form f) { f.DialogResult = DialogResult.OK; });
        }

        public void Remove(int row)
        {
            // Clearing first makes the given row the only one selected when Remove runs.
            Grid.ClearSelection();
            Grid.Rows[row].Selected = true;
            Field<Button>("btnRemove").PerformClick();
        }
    }

    private static string[] Row(TrimScheduleWrapper w)
    {
        return new string[] { w.Drive, w.Interval, w.Time, w.Day, w.Week, w.LastRun };
    }

    private static string Days(params DayOfWeek[] days)
    {
        // Uses the current culture's abbreviations, so the expected text matches the grid in any
        // culture.
        return string.Join(", ", days.Select(d => CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)d]));
    }

    [Fact]
    public void AddsWeeklyDailyAndMonthlyTrimsAndRemovesOneForGood()
    {
        using (TestMachine m = new TestMachine())
        {
            // Besides the sample's E: a RAID member with F: (eligible, asks the RAID prompt) and a
            // FAT32 G: (not eligible).
            m.WriteDisk(4, "bus=SATA\nport=3\ndriver=iaStor\nraid=Volume1\nmodel=INTEL SAMPLE SSD 080\nserial=RAID1\nsectors=1000000\nssd=1\ntrim=1\nsmart=1\npartition=2048 990000\nletter=F\nfs=NTFS");
            // Disk 5 has FAT32 on G: and is never scheduled.
            m.WriteDisk(5, "bus=SATA\nport=4\ndriver=msahci\nmodel=INTEL SAMPLE SSD 080\nserial=FAT1\nsectors=1000000\nssd=1\ntrim=1\nsmart=1\npartition=2048 990000\nletter=G\nfs=FAT32");
            using (MainForm form = new MainForm())
            {
                SchedulerPanel panel = SchedulerPanel.Open(form);
                // Weekly at 12:00 PM on Friday (0x20) for all drives. This adds rows for E: and F:
                // but not G:, and asks two prompts.
                panel.Add("12", "00", true, 1, 0x20, 0, true);
                Assert.Equal(2, panel.Prompts);
                // A daily schedule shows no day even though Friday is checked.
                panel.Add("3", "05", false, 0, 0x20, 0, false);
                // Monthly on Monday and Friday (0x22), week index 4, which shows as Last.
                panel.Add("12", "30", false, 2, 0x22, 4, false);
                Assert.Equal(new string[][] {
                    new string[] { "E:", ApplicationResources.TrimSchedulerPanel_Text_Interval_Weekly, "12:00 PM", Days(DayOfWeek.Friday), "", "" },
                    new string[] { "F:", ApplicationResources.TrimSchedulerPanel_Text_Interval_Weekly, "12:00 PM", Days(DayOfWeek.Friday), "", "" },
                    new string[] { "E:", ApplicationResources.TrimSchedulerPanel_Text_Interval_Daily, "3:05 AM", "", "", "" },
                    new string[] { "E:", ApplicationResources.TrimSchedulerPanel_Text_Interval_Monthly, "12:30 AM", Days(DayOfWeek.Monday, DayOfWeek.Friday), ApplicationResources.TrimSchedulerPanel_Text_Last, "" } },
                    panel.Grid.Attributes.Select(Row).ToArray());
                // Removes F:'s row, leaving the three E: rows that the next window lists.
                panel.Remove(1);
            }
            // On XP a volume with shadow copies (E:) is skipped, and the drives after it are still scheduled.
            m.Set("machine.txt", "os", "XP");
            Directory.CreateDirectory(m.PathOf("volumes/E/System Volume Information"));
            // An empty file named as a shadow copy in E:'s System Volume Information.
            File.WriteAllText(m.PathOf("volumes/E/System Volume Information/copy{3808876b-c176-4e48-b7ae-04046e6cc752}"), "");
            using (MainForm form = new MainForm())
            {
                SchedulerPanel panel = SchedulerPanel.Open(form);
                Assert.Equal(new string[] { "E:", "E:", "E:" }, panel.Grid.Attributes.Select(w => w.Drive).ToArray());
                // For all drives again: E: is skipped on XP, but F: is still added after it.
                panel.Add("12", "00", true, 1, 0x20, 0, true);
                Assert.Equal(new string[] { "E:", "E:", "E:", "F:" }, panel.Grid.Attributes.Select(w => w.Drive).ToArray());
            }
        }
    }

    [Fact]
    public void BadInputAddsNothingAndTwelveHourTimeDayBitsAndWeekAreStoredForTheTask()
    {
        using (TestMachine m = new TestMachine())
        using (MainForm form = new MainForm())
        {
            SchedulerPanel panel = SchedulerPanel.Open(form);
            // Each bad Add below must leave the grid and the task list empty.
            AssertRightBorder(form.pnlTrimScheduler, panel.Grid);
            // An empty or out-of-range time, and weekly without a day, add nothing.
            panel.Add("", "00", true, 0, 0, 0, false);
            Assert.Equal(Color.Red, panel.HourColor);
            // Hour 13 is out of the 12-hour range.
            panel.Add("13", "00", true, 0, 0, 0, false);
            Assert.Equal(Color.Red, panel.HourColor);
            // Minute 60 is out of range.
            panel.Add("11", "60", true, 0, 0, 0, false);
            Assert.Equal(Color.Red, panel.MinuteColor);
            // Non-numeric text marks both boxes.
            panel.Add("a", "b", true, 0, 0, 0, false);
            Assert.Equal(Color.Red, panel.HourColor);
            Assert.Equal(Color.Red, panel.MinuteColor);
            // Weekly with no day checked shows the missing-day warning instead of adding.
            panel.Add("11", "00", true, 1, 0, 0, true);
            Assert.True(panel.DayWarning);
            Assert.Equal(0, panel.Prompts);
            Assert.Empty(panel.Grid.Attributes);
            Assert.Empty(Module1.GetTasks());

            // 12:00 AM is stored as hour 0. Days 0x41 are Sunday and Saturday, and week index 0 is
            // stored as 1.
            panel.Add("12", "00", false, 2, 0x41, 0, false);
            // 12:15 PM stays hour 12, and week index 1 is stored as 2.
            panel.Add("12", "15", true, 2, 0x02, 1, false);
            // 3:59 PM becomes hour 15, and week index 3 is stored as 4.
            panel.Add("3", "59", true, 2, 0x7F, 3, false);
            Assert.Equal(new int[] { 0, 12, 15 }, Module1.GetTasks().Select(t => t.Hour).ToArray());
            Assert.Equal(new byte[] { 0x41, 0x02, 0x7F }, Module1.GetTasks().Select(t => t.Day).ToArray());
            Assert.Equal(new int[] { 1, 2, 4 }, Module1.GetTasks().Select(t => t.Week).ToArray());
            Assert.Equal(new string[] { "12:00 AM", "12:15 PM", "3:59 PM" }, panel.Grid.Attributes.Select(w => w.Time).ToArray());
            Assert.Equal(Days(DayOfWeek.Sunday, DayOfWeek.Saturday), panel.Grid.Attributes[0].Day);
            Assert.Equal(ApplicationResources.TrimSchedulerPanel_Text_Second, panel.Grid.Attributes[1].Week);
        }
    }
}
