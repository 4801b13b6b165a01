/*
 * Tests how SMART attributes are read and shown. Tables is a CommandSet that answers SMART
 * commands from two 512-byte arrays, which Attr fills entry by entry. NewDrive wraps it in a Drive
 * with an empty description, so SMARTGetAttributes parses only those tables. The window tests
 * instead edit disk 0's file in the machine folder with Replace, then read the grids on the main
 * window, the selected drive deciding which columns and rows appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static TestMachine;

public unsafe class SmartTests
{
    /// <summary>
    /// Answers SMART READ DATA / READ THRESHOLDS from byte arrays.
    /// </summary>
    class Tables : CommandSet
    {
        /// <summary>
        /// Both tables are one 512-byte sector. Bytes not set through Attr stay zero.
        /// </summary>
        public byte[] Data = new byte[512], Thresholds = new byte[512];
        /// <summary>
        /// When set, Copy still fills the buffer but reports failure.
        /// </summary>
        public bool Fail;

        /// <summary>
        /// Code 0xD0 gets Data and any other code gets Thresholds. The sectors argument is ignored,
        /// and 512 bytes are always written to d.
        /// </summary>
        public override bool SMART(byte code, UInt16 sectors, byte* d) { return Copy(code == 0xD0 ? Data : Thresholds, d); }

        bool Copy(byte[] from, byte* to)
        {
            for (int i = 0; i < 512; i++) to[i] = from[i];
            return !Fail;
        }

        public void Attr(int entry, byte id, ushort flags, byte value, byte worst, byte threshold, ulong raw)
        {
            // Entries are 12 bytes each after a 2-byte header. Entry 0 starts at 2 and entry 29 at
            // 2 + 29*12 = 350, ending at 361.
            int o = 2 + entry * 12;
            // Flags are stored low byte first, then the current and worst values.
            Data[o] = id; Data[o + 1] = (byte)flags; Data[o + 2] = (byte)(flags >> 8); Data[o + 3] = value; Data[o + 4] = worst;
            // Raw takes six bytes, low byte first, and bits above 48 are dropped. For example,
            // 0x123456789ABC is stored as BC 9A 78 56 34 12.
            for (int b = 0; b < 6; b++) Data[o + 5 + b] = (byte)(raw >> (8 * b));
            // The threshold table repeats the id at the same offset, with the threshold in the
            // next byte.
            Thresholds[o] = id; Thresholds[o + 1] = threshold;
        }
    }

    static Drive NewDrive(Tables tables)
    {
        return new Drive(new DriveDescription(), tables);
    }

    static void Replace(TestMachine m, string from, string to)
    {
        // If from is not found, the file is rewritten unchanged, and only a later assertion shows
        // the mismatch.
        string path = m.PathOf("disks/0.txt");
        File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
    }

    static SmartAttributesGrid SmartGrid(MainForm form)
    {
        return ((SmartAttributesPanel)form.pnlSmartAttributes).smartAttributesGrid;
    }

    [Fact]
    public void AttributesComeFromNonEmptyEntriesWithTheirThresholds()
    {
        Tables t = new Tables();
        t.Attr(0, 0xE1, 0x0132, 98, 97, 5, 0x123456789ABC);
        // Entries 1 to 28 stay all zero and must produce no attribute.
        t.Attr(29, 0x0C, 0x0002, 100, 90, 0, 1);
        List<SmartAttribute> list = new List<SmartAttribute>();

        Assert.True(NewDrive(t).SMARTGetAttributes(list));

        // Names are the id in two uppercase hex digits.
        Assert.Equal(new[] { "E1", "0C" }, list.Select(a => a.Name));
        Assert.Equal(0x0132, list[0].Status);
        // The threshold 5 comes from the threshold table, and the other two from the data table.
        Assert.Equal(new byte[] { 98, 97, 5 }, new[] { list[0].Value, list[0].Worst, list[0].Threshold });
        Assert.Equal(0x123456789ABCUL, list[0].Raw);
    }

    [Fact]
    public void AFailedReadGivesFalse()
    {
        Tables t = new Tables();
        t.Attr(0, 0x05, 0x0032, 100, 99, 10, 3);
        t.Fail = true;
        Assert.False(NewDrive(t).SMARTGetAttributes(new List<SmartAttribute>()));
    }

    [Fact]
    public void SmartGridShowsSizesHidesE2AndWorstForIntelAndRereads()
    {
        using (TestMachine m = new TestMachine())
        {
            Replace(m, "attr=E1 0032 200 200 000 51200", "attr=E1 0032 200 200 000 100");
            using (MainForm form = Scanned(new MainForm()))
            {
                IList<SmartAttributeWrapper> rows = SmartGrid(form).Attributes;
                Assert.Equal("3.13 " + ApplicationResources.ColorDriveComboBox_Text_Gigabyte, rows.Single(a => a.Name == "E1").Raw);
                Assert.Equal(ApplicationResources.SMART_Attribute_Name_0x09, rows.Single(a => a.Name == "09").Description);
                // E2, E3 and E4 are hidden from the grid.
                Assert.DoesNotContain(rows, a => a.Name == "E2" || a.Name == "E3" || a.Name == "E4");
                // The first, Intel drive has no worst column.
                Assert.False(SmartGrid(form).Columns.Contains("worstColumn_"));
                AssertRightBorder(form.pnlSmartAttributes, SmartGrid(form));

                Replace(m, "attr=09 0032 100 100 000 1234", "attr=09 0032 100 100 000 1300");
                // Calls the private refresh with a null sender; it must reread the file, taking
                // raw 1234 to 1300.
                typeof(SmartAttributesPanel).GetMethod("RefreshAttributes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.pnlSmartAttributes, new object[] { null, EventArgs.Empty });
                Assert.Equal("1300", SmartGrid(form).Attributes.Single(a => a.Name == "09").Raw);

                // Changing the selection alone rebuilds the grid; the second drive shows the worst
                // column.
                form.cbDrive.SelectedIndex = 1;
                Assert.True(SmartGrid(form).Columns.Contains("worstColumn_"));
                Assert.Equal("139", SmartGrid(form).Attributes.Single(a => a.Name == "03").Worst);
            }
        }
    }

    [Fact]
    public void DriveInformationFollowsTheSelectedDrive()
    {
        using (TestMachine m = new TestMachine())
        using (MainForm form = Scanned(new MainForm()))
        {
            DataGridView grid = ((DriveInformationPanel)form.pnlDriveInformation).driveInformationGrid;
            // Finds the row whose first cell holds the property. Single throws if the row is
            // missing or repeated, and a value that is not a string reads as null.
            Func<string, string> value = p => grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == p).Cells[1].Value as string;
            Assert.Equal("INTEL SAMPLE SSD 080", value("Model"));
            Assert.Equal("4194304", value("LBA Count"));
            Assert.Equal("E", value("Drive Letter"));
            Assert.Equal("Yes", value("TRIM Supported"));
            Assert.Equal("No", value("Security Frozen"));
            AssertRightBorder(form.pnlDriveInformation, grid);

            // No refresh call is needed: the grid follows the selection.
            form.cbDrive.SelectedIndex = 1;
            Assert.Equal("SAMPLE HDD 500", value("Model"));
            Assert.Equal("No", value("TRIM Supported"));
            Assert.Equal("Yes", value("Security Frozen"));
        }
    }

    [Theory]
    [InlineData(MainForm.MainFormPanels.MainPanel)]
    [InlineData(MainForm.MainFormPanels.SmartAttributePanel)]
    public void ExportWritesBothGridsToTheCsvFileChosen(MainForm.MainFormPanels which)
    {
        using (TestMachine m = new TestMachine())
        {
            // A name that ends in .CSV keeps it; another gets .csv.
            string path = m.PathOf(which == MainForm.MainFormPanels.MainPanel ? "export" : "export.CSV");
            using (MainForm form = Scanned(new MainForm()))
            {
                form.DisplayPanel(which);
                MainFormPanel panel = form.Controls.OfType<MainFormPanel>().Single(p => p.Visible);
                // Mono's save dialog: the file name box, then Save.
                Answer(FindButton(panel, ApplicationResources.btnExport_Text).PerformClick, f =>
                {
                    // Takes a box of exactly ComboBox type, not a subclass, whose text is still
                    // empty.
                    f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = path;
                    FindButton(f, "Save").PerformClick();
                });
            }
            // The name without an extension is saved with .csv appended.
            string[] lines = File.ReadAllLines(which == MainForm.MainFormPanels.MainPanel ? path + ".csv" : path);

            // Values are quoted in the headers only, and every cell ends with a comma and a space.
            Assert.Equal("'Property', 'Value', ", lines[0]);
            Assert.Contains("Model, INTEL SAMPLE SSD 080, ", lines);
            Assert.Contains("'ID', 'Description', 'Status', 'Value', 'Threshold', 'Raw', ", lines);
            Assert.Contains(lines, l => l.StartsWith("09, " + ApplicationResources.SMART_Attribute_Name_0x09 + ", 0032, 100, 0, 1234"));
        }
    }
}
