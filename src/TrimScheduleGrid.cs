using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

/// <summary>
/// Provides a bindable data grid for Trim Scheduler.
/// </summary>
[DefaultMember("Item")]
public class TrimScheduleGrid : StyledGrid
{
    private DataGridViewTextBoxColumn driveColumn_;
    private DataGridViewTextBoxColumn intervalColumn_;
    private DataGridViewTextBoxColumn timeColumn_;
    private DataGridViewTextBoxColumn dayColumn_;
    private DataGridViewTextBoxColumn weekColumn_;
    private DataGridViewTextBoxColumn lastRunColumn_;
    private BindingList<TrimScheduleWrapper> bindingList_;

    private void InitializeComponent()
    {
        // Initialize the binding list & set it as the datasource for the grid.
        bindingList_ = new BindingList<TrimScheduleWrapper>();
        DataSource = bindingList_;

        // Initialize drive column
        driveColumn_ = new DataGridViewTextBoxColumn();
        driveColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        driveColumn_.DataPropertyName = "Drive";
        driveColumn_.HeaderText = ApplicationResources.TrimSchedulerGrid_Text_Drive;
        driveColumn_.Name = "drive_";
        driveColumn_.ReadOnly = true;

        // Initialize interval column
        intervalColumn_ = new DataGridViewTextBoxColumn();
        intervalColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        intervalColumn_.DataPropertyName = "Interval";
        intervalColumn_.HeaderText = ApplicationResources.TrimSchedulerGrid_Text_Interval;
        intervalColumn_.Name = "interval_";
        intervalColumn_.ReadOnly = true;

        //time
        timeColumn_ = new DataGridViewTextBoxColumn();
        timeColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        timeColumn_.DataPropertyName = "Time";
        timeColumn_.HeaderText = ApplicationResources.TrimSchedulerGrid_Text_Time;
        timeColumn_.Name = "time_";
        timeColumn_.ReadOnly = true;

        //day
        dayColumn_ = new DataGridViewTextBoxColumn();
        dayColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dayColumn_.DataPropertyName = "Day";
        dayColumn_.HeaderText = ApplicationResources.TrimSchedulerGrid_Text_Day;
        dayColumn_.Name = "day_";
        dayColumn_.ReadOnly = true;

        //week
        weekColumn_ = new DataGridViewTextBoxColumn();
        weekColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        weekColumn_.DataPropertyName = "Week";
        weekColumn_.HeaderText = ApplicationResources.TrimSchedulerGrid_Text_Week;
        weekColumn_.Name = "week_";
        weekColumn_.ReadOnly = true;

        //last run
        lastRunColumn_ = new DataGridViewTextBoxColumn();
        lastRunColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        lastRunColumn_.DataPropertyName = "LastRun";
        lastRunColumn_.HeaderText = ApplicationResources.TrimSchedulerGrid_Text_LastRun;
        lastRunColumn_.Name = "lastRun_";
        lastRunColumn_.ReadOnly = true;

        // Set selection style
        RowsDefaultCellStyle.SelectionBackColor = Color.RoyalBlue;
        RowsDefaultCellStyle.SelectionForeColor = Color.White;
        AlternatingRowsDefaultCellStyle.SelectionBackColor = Color.RoyalBlue;
        AlternatingRowsDefaultCellStyle.SelectionForeColor = Color.White;
        SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // Add columns to grid
        Columns.AddRange(new DataGridViewColumn[] { driveColumn_, intervalColumn_, timeColumn_, dayColumn_, weekColumn_, lastRunColumn_ });
    }

    /// <summary>
    /// Gets the collection of TrimScheduleWrapper objects.
    /// </summary>
    public IList<TrimScheduleWrapper> Attributes
    {
        // Returns the bound list itself, so changes made through it show in the grid.
        get { return bindingList_; }
    }

    /// <summary>
    /// Initializes a new instance of the TrimScheduleGrid class.
    /// </summary>
    public TrimScheduleGrid()
    {
        bool success = false;
        try
        {
            InitializeComponent();
            success = true;
        }

        finally
        {
            if (!success) Dispose(true);
        }
    }

    /// <summary>
    /// Adds the given schedule entry to the existing collection.
    /// </summary>
    /// <param name="attribute">The schedule entry to add</param>
    public void Add(TrimScheduleWrapper attribute)
    {
        bindingList_.Add(attribute);
    }

    /// <summary>
    /// Clears the contents of the grid.
    /// </summary>
    public void Clear()
    {
        bindingList_.Clear();
    }
}
