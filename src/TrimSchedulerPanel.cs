/*
 * Lets the user build a Trim schedule from a time, an interval, week days, a week of the month and
 * a drive scope, and add or remove scheduled tasks. AddTrim_Clicked checks the input, asks for
 * confirmation, checks each eligible drive for RAID and then calls ScheduleTrim. ScheduleTrim
 * turns the 12-hour time into 24-hour form, packs the checked days into a bit mask and passes them
 * to one of Module1's task functions; UpdateTrimSchedule then refreshes the grid. The interval
 * radio buttons move the group boxes inside pnlAddTrim, and the panel listens to the parent form's
 * drive combo box so that choosing an unsuitable drive leaves this panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Management;

public partial class TrimSchedulerPanel : MainFormPanel
{
	#region Controls
	/// <summary>
	/// Add schedules the entered time, Remove deletes the selected grid row, and Back returns to
	/// the tools panel.
	/// </summary>
	protected Button btnAdd, btnRemove, btnBack;
	protected Label lblAddTrim, lblCurrentTrim, lblRecommended;
	/// <summary>
	/// Holds the interval, time, day, week and drive-scope group boxes side by side; the interval
	/// handlers resize it to fit the boxes that are visible.
	/// </summary>
	protected Panel pnlAddTrim;

	protected GroupBox grpTime;
	protected Label lblTime, lblTimeColon;
	/// <summary>
	/// The AM/PM choice is applied to the hour in ScheduleTrim.
	/// </summary>
	protected StyledRadioButton btnAM,btnPM;
	protected TextBox txtHour, txtMinute;

	protected GroupBox grpInterval;
	protected Label lblTimeframe;
	/// <summary>
	/// Exactly one interval decides which Module1 task function ScheduleTrim calls and which group
	/// boxes are shown.
	/// </summary>
	protected StyledRadioButton btnDaily, btnWeekly, btnMonthly;

	protected GroupBox grpWhichDrives;
	protected Label lblWhichDrives;
	/// <summary>
	/// Chooses between the drive selected in the parent form's combo box and every drive in that
	/// list.
	/// </summary>
	protected StyledRadioButton btnSelectedDrive, btnAllDrives;

	protected GroupBox grpWeek;
	protected Label lblWeek;
	/// <summary>
	/// Used only by monthly tasks, where it picks a week number from 1 to 5.
	/// </summary>
	protected StyledRadioButton btnFirst, btnSecond, btnThird, btnFourth, btnLast;

	protected GroupBox grpDay;
	/// <summary>
	/// lblMissingDay is shown while no day is checked.
	/// </summary>
	protected Label lblDay, lblMissingDay;
	protected CheckBox chSunday, chMonday, chTuesday, chWednesday, chThursday, chFriday, chSaturday;

    /// <summary>
    /// Rows are bound to TrimScheduleWrapper items; btnRemove_Clicked reads the Task from them.
    /// </summary>
    protected TrimScheduleGrid gridScheduled;
     
	#endregion Controls

	#region Trim scheduler functions
	/// <summary>
	/// Checks the hour and minute again, so a call with empty or out-of-range text schedules
	/// nothing and reports no error.
	/// </summary>
	protected void ScheduleTrim(string SerialNumber, string DriveLetter, bool IsVSSEnabled)
	{
		if(txtHour.Text != "" && txtMinute.Text != "")
		{
			int hours = ParseTimeText(txtHour.Text);
			int minutes = ParseTimeText(txtMinute.Text);
			
			if(hours <= 12 && hours > 0 && minutes >= 0 && minutes <= 59)
			{
				// Converts to 24-hour time. For example 3 PM gives 15, 12 PM stays 12, and 12 AM
				// gives 0.
				if(btnPM.Checked && hours != 12)
					hours += 12;
				if(btnAM.Checked && hours == 12)
					hours = 0;
							
				// Sunday is bit 0 and Saturday is bit 6. Monday plus Friday gives 0x02 | 0x20 =
				// 0x22.
				byte days = 0;
				if(chSunday.Checked)
					days |= 0x01;
				if(chMonday.Checked)
					days |= 0x02;
				if(chTuesday.Checked)
					days |= 0x04;
				if(chWednesday.Checked)
					days |= 0x08;
				if(chThursday.Checked)
					days |= 0x10;
				if(chFriday.Checked)
					days |= 0x20;
				if(chSaturday.Checked)
					days |= 0x40;
								
				// The first through fourth buttons map to 1–4 and the last button maps to 5; week
				// stays 0 if none is checked.
				int week = 0;
				if(btnFirst.Checked)
					week = 1;
				else if(btnSecond.Checked)
					week = 2;
				else if(btnThird.Checked)
					week = 3;
				else if(btnFourth.Checked)
					week = 4;
				else if(btnLast.Checked)
					week = 5;
				
				// Daily tasks ignore days and week. Weekly and monthly tasks need at least one day
				// bit, or nothing is scheduled.
				if(btnDaily.Checked)
					Module1.AddDailyTask(SerialNumber, DriveLetter, IsVSSEnabled, hours, minutes);
				else if(btnWeekly.Checked)
				{
					if(days != 0)
						Module1.AddWeeklyTask(SerialNumber, DriveLetter, IsVSSEnabled, hours, minutes, days);
				}
				else if(btnMonthly.Checked)
				{
					if(days != 0)
						Module1.AddMonthlyTask(SerialNumber, DriveLetter, IsVSSEnabled, hours, minutes, days, week);
				}
			}
		}
	}

	/// <summary>
	/// Handles the Add button. It runs the same time check as ScheduleTrim, confirms with prompts,
	/// and schedules either the selected drive or each drive in the combo box list.
	/// </summary>
	protected void AddTrim_Clicked(object sender, EventArgs e)
	{
		Form allDrivesPrompt = null;
		Drive drive = null;
		// Each prompt dialog is disposed right after ShowDialog returns, so none of them outlives
		// its branch.
		Form allDrivesRaidPrompt = null;
		int i;
		Form raidPrompt = null;
		Form schedulePrompt = null;

		if(txtHour.Text != "" && txtMinute.Text != "")
		{
			int hours = ParseTimeText(txtHour.Text);
			int minutes = ParseTimeText(txtMinute.Text);
			
			// Invalid input skips all scheduling and falls through to the final grid refresh.
			if(hours <= 12 && hours > 0 && minutes >= 0 && minutes <= 59)
			{
				// Daily needs no day. Weekly and monthly both pass once any day is checked.
				if(btnDaily.Checked || chSunday.Checked || chMonday.Checked || chTuesday.Checked || chWednesday.Checked || chThursday.Checked || chFriday.Checked || chSaturday.Checked)
				{
                    if (btnSelectedDrive.Checked)
					{
                        // With no drive selected nothing is scheduled.
                        if (ParentForm.cbDrive.SelectedIndex > -1)
						{
							drive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
							if (drive.SupportedFunctions.Trim == true)
							{
								// A letter of " " is treated as having no letter; only NTFS
								// volumes with a letter are scheduled.
								if (drive.Info.Letter != " " && drive.Info.IsNTFS == true)
								{
									// Prompt for scheduling Trim
                                    schedulePrompt = new PromptForm(ApplicationResources.TrimPrompt_Text_Above, ApplicationResources.TrimPrompt_Text_Inside_Scheduler, ApplicationResources.TrimPrompt_Text_Below_Scheduler, ApplicationResources.TrimPrompt_Text_Schedule, ApplicationResources.TrimPrompt_Text_NoSchedule);
									DialogResult scheduleResult = schedulePrompt.ShowDialog(ParentForm);
									// Repaints the main form after the modal prompt closes, before
									// any slower drive checks run.
									ParentForm.Refresh();
									schedulePrompt.Dispose();
									if(scheduleResult == DialogResult.OK)
									{
                                        // This leaves the method right away, so the grid refresh
                                        // at its end is also skipped.
                                        if (Module1.IsXPwithVSS(drive.Info.Letter) || Module1.Is2003withVSS(drive.Info.Letter))
                                            return;
                                            
										// RAIDCheck results other than NonRAID and RAID schedule
										// nothing for this drive.
										DiagnosticStatus RAIDstatus = drive.RAIDCheck();

										if(RAIDstatus == DiagnosticStatus.NonRAID)
										{
											ScheduleTrim(drive.Info.SerialNumber, drive.Info.Letter, Module1.IsVSSEnabled());
											UpdateTrimSchedule();
										}
										else if(RAIDstatus == DiagnosticStatus.RAID)
										{
											// A RAID drive needs a second confirmation that names
											// its letter and model.
											raidPrompt = new PromptForm(ApplicationResources.TrimRAIDPrompt_Text_Above_DriveLetter + drive.Info.Letter + ApplicationResources.TrimRAIDPrompt_Text_Above_Model + drive.Info.ModelNumber, ApplicationResources.TrimRAIDPrompt_Text_Inside, ApplicationResources.TrimRAIDPrompt_Text_Below, ApplicationResources.TrimRAIDPrompt_Text_Yes, ApplicationResources.TrimRAIDPrompt_Text_No);
											DialogResult raidResult = raidPrompt.ShowDialog(ParentForm);
											ParentForm.Refresh();
											raidPrompt.Dispose();
											if(raidResult == DialogResult.OK)
											{
												ScheduleTrim(drive.Info.SerialNumber, drive.Info.Letter, Module1.IsVSSEnabled());
												UpdateTrimSchedule();
											}
										}
									}
								}
							}
						}
					}
					else if(btnAllDrives.Checked)
					{
						// Prompt for scheduling Trim
						allDrivesPrompt = new PromptForm(ApplicationResources.TrimPrompt_Text_Above, ApplicationResources.TrimPrompt_Text_Inside_Scheduler, ApplicationResources.TrimPrompt_Text_Below_Scheduler, ApplicationResources.TrimPrompt_Text_Schedule, ApplicationResources.TrimPrompt_Text_NoSchedule);
						DialogResult allDrivesResult = allDrivesPrompt.ShowDialog(ParentForm);
						ParentForm.Refresh();
						allDrivesPrompt.Dispose();
						if(allDrivesResult == DialogResult.OK)
						{
                            // Uses the combo box item count as the bound, and each index i is
                            // passed straight to Manager.GetDrive.
                            for (i = 0; i < ParentForm.cbDrive.Items.Count; i++)
							{
								drive = ParentForm.Manager.GetDrive(i);
								
								if (drive.SupportedFunctions.Trim == true)
								{
									// Drives without Trim support, without a letter or not on NTFS
									// are passed over without a message.
									if (drive.Info.Letter != " " && drive.Info.IsNTFS == true)
									{
                                        // A drive with shadow copies on XP or Server 2003 is
                                        // skipped; the drives after it are still scheduled.
                                        if (Module1.IsXPwithVSS(drive.Info.Letter) || Module1.Is2003withVSS(drive.Info.Letter))
                                            continue;

										DiagnosticStatus RAIDstatus = drive.RAIDCheck();
									
										if(RAIDstatus == DiagnosticStatus.NonRAID)
										{
											ScheduleTrim(drive.Info.SerialNumber, drive.Info.Letter, Module1.IsVSSEnabled());
											UpdateTrimSchedule();
										}
										else if(RAIDstatus == DiagnosticStatus.RAID)
										{
											// In the all-drives path, one confirmation is shown
											// for each RAID drive, and each answer affects only
											// that drive.
											allDrivesRaidPrompt = new PromptForm(ApplicationResources.TrimRAIDPrompt_Text_Above_DriveLetter + drive.Info.Letter + ApplicationResources.TrimRAIDPrompt_Text_Above_Model + drive.Info.ModelNumber, ApplicationResources.TrimRAIDPrompt_Text_Inside, ApplicationResources.TrimRAIDPrompt_Text_Below, ApplicationResources.TrimRAIDPrompt_Text_Yes, ApplicationResources.TrimRAIDPrompt_Text_No);
											DialogResult allDrivesRaidResult = allDrivesRaidPrompt.ShowDialog(ParentForm);
											ParentForm.Refresh();
											allDrivesRaidPrompt.Dispose();
											if(allDrivesRaidResult == DialogResult.OK)
											{
												ScheduleTrim(drive.Info.SerialNumber, drive.Info.Letter, Module1.IsVSSEnabled());
												UpdateTrimSchedule();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Runs on every path except the early return, so the grid also refreshes after cancelled
		// prompts or rejected input.
		UpdateTrimSchedule();
	} 
	#endregion Trim scheduler functions

	#region Go back to tools panel
	/// <summary>
	/// Handler for the Back button.
	/// </summary>
	protected void DisplayToolsPanel(object sender, EventArgs e)
	{
		ParentForm.DisplayPanel(MainForm.MainFormPanels.ToolsPanel);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		// Draws a light-gray border around the grid.
		e.Graphics.DrawRectangle(Pens.LightGray, gridScheduled.Left - 1, gridScheduled.Top, gridScheduled.Width + 1, gridScheduled.Height);
	}
	#endregion Go back to tools panel

	#region Remove trim scheduler when clicked
	/// <summary>
	/// Removes only the first selected row's task; with nothing selected, nothing happens.
	/// </summary>
	protected void btnRemove_Clicked(object sender, EventArgs e)
	{
		if(gridScheduled.SelectedRows.Count != 0)
		{
			// The cast needs the grid's rows to be bound to TrimScheduleWrapper objects.
			TrimScheduleWrapper trimScheduleWrapper = (TrimScheduleWrapper) gridScheduled.SelectedRows[0].DataBoundItem;
			Module1.RemoveTask(trimScheduleWrapper.Task);
			UpdateTrimSchedule();
		}
	}
	#endregion Remove trim scheduler when clicked

	#region Help Functions
	/// <summary>
	/// The x positions add up group widths: interval 85, then time 80, so the next box is at 165.
	/// Drive scope is 130 wide, giving 295, and the panel is widened to 300.
	/// </summary>
	protected void btnDaily_Clicked(object sender, EventArgs e)
	{
		grpInterval.Location = new Point(0, 0);
		grpTime.Location = new Point(85, 0);
		grpWhichDrives.Location = new Point(165, 0);
		pnlAddTrim.Size = new Size(300, 120);
		grpDay.Visible = false;
		grpWeek.Visible = false;
	}

	/// <summary>
	/// The day box (160 wide) sits at 165, so drive scope moves to 325; 325 + 130 is 455, inside a
	/// panel 460 wide.
	/// </summary>
	protected void btnWeekly_Clicked(object sender, EventArgs e)
	{
		grpInterval.Location = new Point(0, 0);
		grpTime.Location = new Point(85, 0);
		grpDay.Location = new Point(165, 0);
		grpWhichDrives.Location = new Point(325, 0);
		pnlAddTrim.Size = new Size(460, 120);
		grpDay.Visible = true;
		grpWeek.Visible = false;
	}

	/// <summary>
	/// The week box (90 wide) sits at 325, so drive scope moves to 415; 415 + 130 is 545, inside a
	/// panel 550 wide.
	/// </summary>
	protected void btnMonthly_Clicked(object sender, EventArgs e)
	{
		grpInterval.Location = new Point(0, 0);
		grpTime.Location = new Point(85, 0);
		grpDay.Location = new Point(165, 0);
		grpWeek.Location = new Point(325, 0);
		grpWhichDrives.Location = new Point(415, 0);
		pnlAddTrim.Size = new Size(550, 120);
		grpDay.Visible = true;
		grpWeek.Visible = true;
	}

	/// <summary>
	/// Only shows or hides the warning label; AddTrim_Clicked does its own day check.
	/// </summary>
	protected void DaySelectionChanged(object sender, EventArgs e)
	{
		if(!chSunday.Checked && !chMonday.Checked && !chTuesday.Checked && !chWednesday.Checked && !chThursday.Checked && !chFriday.Checked && !chSaturday.Checked)
			lblMissingDay.Visible = true;
		else
			lblMissingDay.Visible = false;
	}
	
	/// <summary>
	/// Reads a time box. Text that is not a number, such as pasted letters, gives -1, which no
	/// hour or minute check accepts.
	/// </summary>
	protected int ParseTimeText(string text)
	{
		int value = 0;

		if(!int.TryParse(text, out value))
		{
			value = -1;
		}
		return value;
	}

	/// <summary>
	/// Colours the hour box red when it is empty or not in 1–12. This is only a visual cue; Add
	/// checks the values again.
	/// </summary>
	protected void txtHour_NewText(object sender, EventArgs e)
	{
		if(txtHour.Text != "")
		{
			int hours = ParseTimeText(txtHour.Text);
			if(hours <= 0 || hours > 12)
				txtHour.BackColor = Color.Red;
			else
				txtHour.BackColor = Color.White;
		}
		else
			txtHour.BackColor = Color.Red;
	}
	
	/// <summary>
	/// Same as the hour check, with an accepted range of 0–59.
	/// </summary>
	protected void txtMinute_NewText(object sender, EventArgs e)
	{
		if(txtMinute.Text != "")
		{
			int minutes = ParseTimeText(txtMinute.Text);
			if(minutes < 0 || minutes >= 60)
				txtMinute.BackColor = Color.Red;
			else
				txtMinute.BackColor = Color.White;
		}
		else
			txtMinute.BackColor = Color.Red;
	}
	#endregion Help Functions
	
	#region Update panel for SelectedIndexChanged
	/// <summary>
	/// Runs when the parent form's drive selection changes, and leaves this panel if the new drive
	/// can't be scheduled.
	/// </summary>
	protected void UpdateSchedulerPanel(object sender, EventArgs e)
	{
		Drive drive = null;

		if (ParentForm.cbDrive.SelectedIndex > -1)
		{
			// Add is enabled here whenever a drive is selected; this method never disables it.
			btnAdd.Enabled = true;
			
			drive = ParentForm.Manager.GetDrive(ParentForm.cbDrive.SelectedIndex);
			
			// A drive that is not connectable or not IsIntel sends the user to the main panel, but
			// only while this panel is visible.
			if((!drive.Info.IsConnectable || !drive.Info.IsIntel) && ParentForm.pnlTrimScheduler.Visible)
				DisplayMainPanel();
			else if(drive.Info.IsIntel)
			{
				// An IsIntel drive without Trim support or without NTFS sends the user back to the
				// tools panel.
				if(!drive.SupportedFunctions.Trim || !drive.Info.IsNTFS)
				{
					if(ParentForm.pnlTrimScheduler.Visible)
						ParentForm.DisplayPanel(MainForm.MainFormPanels.ToolsPanel);
				}
			}

			if(ParentForm.pnlTrimScheduler.Visible && drive.Info.IsIntel && !drive.SupportedFunctions.Trim)
				ParentForm.DisplayPanel(MainForm.MainFormPanels.ToolsPanel);
		}
	} 
	#endregion Update panel for SelectedIndexChanged

	#region Initialize controls
	/// <summary>
	/// Builds every control and sets the default choices. ParentForm must already be available,
	/// because the first step subscribes to its combo box.
	/// </summary>
	void InitializeComponent ()
	{
		// Layout is suspended while dozens of controls are added, then resumed once at the end.
		SuspendLayout();

		ParentForm.cbDrive.SelectedIndexChanged += UpdateSchedulerPanel;

		lblAddTrim = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_AddTrim);
		lblAddTrim.Location = new Point(15, 18);
		lblAddTrim.Size = new Size(190, 18);
		Controls.Add(lblAddTrim);

		lblCurrentTrim = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Current);
		lblCurrentTrim.Location = new Point(15, 160);
		lblCurrentTrim.Size = new Size(240, 18);
		Controls.Add(lblCurrentTrim);

		lblRecommended = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Recommended);
		lblRecommended.Location = new Point(210, 18);
		lblRecommended.Size = new Size(320, 18);
		lblRecommended.ForeColor = Color.Blue;
		Controls.Add(lblRecommended);

		pnlAddTrim = new Panel();
		pnlAddTrim.Size = new Size(460, 120);
		pnlAddTrim.Location = new Point (20, 35);
		Controls.Add(pnlAddTrim);
		
		grpInterval = new GroupBox();
		grpInterval.Size = new System.Drawing.Size(85, 120);
		grpInterval.Location = new Point(0, 0);
		pnlAddTrim.Controls.Add(grpInterval);
		
		lblTimeframe = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Interval);
		lblTimeframe.Size = new Size(75, 20);
		lblTimeframe.Location = new Point(5, 10);
		grpInterval.Controls.Add(lblTimeframe);
		
		btnDaily = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Interval_Daily);
		btnDaily.Location = new Point(13, 30);
		btnDaily.Size = new Size(60, 20);
		btnDaily.Click += new EventHandler(btnDaily_Clicked);
		grpInterval.Controls.Add(btnDaily);
		
		btnWeekly = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Interval_Weekly);
		btnWeekly.Location = new Point(13, 50);
		btnWeekly.Size = new Size(70, 20);
		btnWeekly.ForeColor = Color.Blue;
		btnWeekly.Click += new EventHandler(btnWeekly_Clicked);
		// Weekly is bold and blue, matching the blue recommendation label above it.
		btnWeekly.Font = new Font("Tahoma",9,System.Drawing.FontStyle.Bold,GraphicsUnit.Point,0);
		grpInterval.Controls.Add(btnWeekly);
		
		btnMonthly = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Interval_Monthly);
		btnMonthly.Location = new Point(13, 70);
		btnMonthly.Size = new Size(68, 20);
		btnMonthly.Click += new EventHandler(btnMonthly_Clicked);
		grpInterval.Controls.Add(btnMonthly);
		
		grpTime = new GroupBox();
		grpTime.Size = new Size(80, 120);
		grpTime.Location = new Point(85, 0);
		pnlAddTrim.Controls.Add(grpTime);
		
		lblTime = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Time);
		lblTime.Size = new Size(60, 20);
		lblTime.Location = new Point(5, 10);
		grpTime.Controls.Add(lblTime);
		
		// MaxLength 2 limits the box to two characters, so the range checks only ever see values
		// up to 99.
		txtHour = new NumericTextBox();
		txtHour.Size = new Size(20, 20);
		txtHour.Location = new Point(15, 30);
		txtHour.MaxLength = 2;
		txtHour.TextChanged += new EventHandler(txtHour_NewText);
		grpTime.Controls.Add(txtHour);
		
		txtMinute = new NumericTextBox();
		txtMinute.Size = new Size(20, 20);
		txtMinute.Location = new Point(45, 30);
		txtMinute.MaxLength = 2;
		txtMinute.TextChanged += new EventHandler(txtMinute_NewText);
		grpTime.Controls.Add(txtMinute);
		
		lblTimeColon = new StyledLabel(":");
		lblTimeColon.Size = new Size(30, 20);
		lblTimeColon.Location = new Point(35, 30);
		grpTime.Controls.Add(lblTimeColon);
		
		btnAM = new StyledRadioButton("AM");
		btnAM.Location = new Point(15, 55);
		btnAM.Size = new Size(45, 20);
		grpTime.Controls.Add(btnAM);
		
		btnPM = new StyledRadioButton("PM");
		btnPM.Location = new Point(15, 75);
		btnPM.Size = new Size(45, 20);
		grpTime.Controls.Add(btnPM);
		
		grpWhichDrives = new GroupBox();
		grpWhichDrives.Size = new Size(130, 120);
		grpWhichDrives.Location = new Point(325, 0);
		pnlAddTrim.Controls.Add(grpWhichDrives);
		
		lblWhichDrives = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Apply);
		lblWhichDrives.Location = new Point(5, 10);
		lblWhichDrives.Size = new Size(100, 20);
		grpWhichDrives.Controls.Add(lblWhichDrives);

		btnSelectedDrive = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Apply_Selected);
		btnSelectedDrive.Location = new Point(20, 30);		
		btnSelectedDrive.Size = new Size(105, 20);
		grpWhichDrives.Controls.Add(btnSelectedDrive);
		
		btnAllDrives = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Apply_All);
		btnAllDrives.Location = new Point(20, 50);		
		btnAllDrives.Size = new Size(108, 20);
		grpWhichDrives.Controls.Add(btnAllDrives);

		btnAdd = new StyledButton80(ApplicationResources.TrimSchedulerPanel_Text_Add);
		btnAdd.Location = new Point(612, 70);
		btnAdd.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		btnAdd.Click += new EventHandler(AddTrim_Clicked);
		Controls.Add(btnAdd);

		btnRemove = new StyledButton80(ApplicationResources.TrimSchedulerPanel_Text_Remove);
		btnRemove.Location = new Point(612, 180);
		btnRemove.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		btnRemove.Click += new EventHandler(btnRemove_Clicked);
		Controls.Add(btnRemove);

		btnBack = new StyledButton210(ApplicationResources.SysConfigBack_btn);
		btnBack.Location = new Point(500, 270);
		btnBack.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
		btnBack.Click += new EventHandler(DisplayToolsPanel);
		Controls.Add(btnBack);

		gridScheduled = new TrimScheduleGrid();
		gridScheduled.Location = new Point(20, 180);
		gridScheduled.Size = new Size(550, 80);
		Controls.Add(gridScheduled);

		grpDay = new GroupBox();
		grpDay.Size = new Size(160, 120);
		grpDay.Location = new Point(165, 0);
		pnlAddTrim.Controls.Add(grpDay);
		
		lblDay = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Day);
		lblDay.Location = new Point(5, 10);
		lblDay.Size = new Size(60, 20);
		grpDay.Controls.Add(lblDay);
		
		lblMissingDay = new StyledLabel(ApplicationResources.TrimSchedulerPanel_Text_Day_MustChoose);
		lblMissingDay.ForeColor = Color.Red;
		lblMissingDay.Location = new Point(1, 99);
		lblMissingDay.TextAlign = ContentAlignment.MiddleCenter;
		lblMissingDay.Size = new Size(154, 18);
		lblMissingDay.Visible = false;
		grpDay.Controls.Add(lblMissingDay);
		
		// DayNames starts at Sunday whatever the culture's first weekday is, so checkbox labels
		// match the bit order in ScheduleTrim.
		DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
		
		chSunday = new CheckBox();
		chSunday.Location = new Point(5, 30);
		chSunday.Text = dtfi.DayNames[0];
		chSunday.Size = new Size(70, 18);
		chSunday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chSunday);
		
		chMonday = new CheckBox();
		chMonday.Location = new Point(5, 47);
		chMonday.Text = dtfi.DayNames[1];
		chMonday.Size = new Size(70, 18);
		chMonday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chMonday);
		
		chTuesday = new CheckBox();
		chTuesday.Location = new Point(5, 64);
		chTuesday.Text = dtfi.DayNames[2];
		chTuesday.Size = new Size(70, 18);
		chTuesday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chTuesday);
		
		chWednesday = new CheckBox();
		chWednesday.Location = new Point(5, 81);
		chWednesday.Text = dtfi.DayNames[3];
		chWednesday.Size = new Size(85, 18);
		chWednesday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chWednesday);
		
		chThursday = new CheckBox();
		chThursday.Location = new Point(87, 30);
		chThursday.Text = dtfi.DayNames[4];
		chThursday.Size = new Size(70, 18);
		chThursday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chThursday);
		
		chFriday = new CheckBox();
		chFriday.Location = new Point(87, 47);
		chFriday.Text = dtfi.DayNames[5];
		chFriday.Size = new Size(70, 18);
		chFriday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chFriday);
		
		chSaturday = new CheckBox();
		chSaturday.Location = new Point(87, 64);
		chSaturday.Text = dtfi.DayNames[6];
		chSaturday.Size = new Size(70, 18);
		chSaturday.CheckedChanged += new EventHandler(DaySelectionChanged);
		grpDay.Controls.Add(chSaturday);
		
		grpWeek = new GroupBox();
		grpWeek.Size = new Size(90, 120);
		grpWeek.Location = new Point(335, 0);
		pnlAddTrim.Controls.Add(grpWeek);
		
		lblWeek = new StyledLabel("Week:");
		lblWeek.Location = new Point(5, 10);
		lblWeek.Size = new Size(60, 20);
		grpWeek.Controls.Add(lblWeek);
		
		btnFirst = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_First);
		btnFirst.Location = new Point(15, 30);
		btnFirst.Size = new Size(70, 18);
		grpWeek.Controls.Add(btnFirst);
		
		btnSecond = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Second);
		btnSecond.Location = new Point(15, 47);
		btnSecond.Size = new Size(70, 18);
		grpWeek.Controls.Add(btnSecond);
		
		btnThird = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Third);
		btnThird.Location = new Point(15, 64);
		btnThird.Size = new Size(70, 18);
		grpWeek.Controls.Add(btnThird);
		
		btnFourth = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Fourth);
		btnFourth.Location = new Point(15, 81);
		btnFourth.Size = new Size(70, 18);
		grpWeek.Controls.Add(btnFourth);
		
		btnLast = new StyledRadioButton(ApplicationResources.TrimSchedulerPanel_Text_Last);
		btnLast.Location = new Point(15, 98);
		btnLast.Size = new Size(70, 18);
		grpWeek.Controls.Add(btnLast);

		// Defaults are weekly at 12:00 PM on the first Friday for all drives. Setting Checked from
		// code does not raise Click, so the interval layout handlers do not run here.
		btnWeekly.Checked = true;
		// Setting Text raises TextChanged, so both time boxes get their colour from the handlers
		// right away.
		txtHour.Text = "12";
		txtMinute.Text = "00";
		btnPM.Checked = true;
		btnAllDrives.Checked = true;
		btnFirst.Checked = true;
		// Checking Friday raises DaySelectionChanged, which keeps the missing-day label hidden.
		chFriday.Checked = true;
		grpDay.Visible = true;
		grpWeek.Visible = true;

		ResumeLayout(false);
		PerformLayout();
	} 
	#endregion Initialize controls

	#region Constructor
	/// <summary>
	/// Parent is assigned before InitializeComponent, and the schedule grid is filled once at the
	/// end of setup.
	/// </summary>
	public TrimSchedulerPanel(Form form)
	{
		bool success = false;
		ToolTip toolTip = null;

		try
		{
			Parent = form;
			InitializeComponent();

			toolTip = new System.Windows.Forms.ToolTip();
			// Delays are in milliseconds: the tip appears after 1 s and stays up for 5 s.
			toolTip.AutoPopDelay = 5000;
			toolTip.InitialDelay = 1000;
			toolTip.ReshowDelay = 500;
				toolTip.SetToolTip(btnAdd, ApplicationResources.TrimSchedulerPanel_Tooltip_Add);
			toolTip.SetToolTip(btnRemove, ApplicationResources.TrimSchedulerPanel_Tooltip_Remove);
			
			UpdateTrimSchedule();
			success = true;
		}
		finally
		{
			// If any setup step throws, the partly built panel is disposed and the exception still
			// reaches the caller.
			if(!success)
				Dispose(true);
		}
	} 
	#endregion Constructor
}
