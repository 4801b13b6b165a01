using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IntelSSDConfigurationToolkit.Applications {
    /// <summary>
    /// SystemConfigurationsGrid class used to create a grid object to
    /// hold attribute list values
    /// </summary>
    [DefaultMember("Item")]
    public class SystemConfigurationsGrid : StyledGrid {

        #region Private Member Variables
        /// <summary>
        /// Private DataGrid variables used to initially define
        /// and set the column headings and order, column sizes,
        /// and hide any columns that do not need to be displayed.
        /// </summary>
        private DataGridViewTextBoxColumn settingColumn_;
        private DataGridViewTextBoxColumn stateColumn_;
        private DataGridViewTextBoxColumn recommendedActionColumn_;
        private DataGridViewLinkColumn actionLinkColumn_;
        private DataGridViewTextBoxColumn statusColumn_;
        /// <summary>
        /// BindingList declaration. This is the collection that contains
        /// the rows added to it from the datagrid.
        /// </summary>
        private BindingList<SystemConfigurationsWrapper> bindingList_;
        #endregion

        #region InitializeComponent()
        /// <summary>
        /// Defines the data grid columns, the binding list the rows
        /// are copied to and the display properties of the grid.
        /// Do not modify the columns or binding list properties.
        /// </summary>
        private void InitializeComponent() {
            // Declaration to create the binding list
            bindingList_ = new BindingList<SystemConfigurationsWrapper>();
            Size = new Size(691, 212);

            settingColumn_ = new DataGridViewTextBoxColumn();
            settingColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            settingColumn_.MinimumWidth = 90;
            settingColumn_.DataPropertyName = "Setting";
            settingColumn_.HeaderText = ApplicationResources.SystemConfigurationsGrid_Text_Setting;
            settingColumn_.Name = "setting_";
            settingColumn_.ReadOnly = true;
            settingColumn_.DefaultCellStyle.Alignment =
               DataGridViewContentAlignment.TopLeft;

            stateColumn_ = new DataGridViewTextBoxColumn();
            stateColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            stateColumn_.DataPropertyName = "State";
            stateColumn_.HeaderText = ApplicationResources.SystemConfigurationsGrid_Text_State;
            stateColumn_.Name = "state_";
            stateColumn_.ReadOnly = true;
            stateColumn_.DefaultCellStyle.Alignment =
               DataGridViewContentAlignment.TopLeft;

            recommendedActionColumn_ = new DataGridViewTextBoxColumn();
            recommendedActionColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            recommendedActionColumn_.DataPropertyName = "RecommendedAction";
            recommendedActionColumn_.HeaderText = ApplicationResources.SmartAttributesGrid_Text_Action;
            recommendedActionColumn_.Name = "recommendedAction_";
            recommendedActionColumn_.ReadOnly = true;
            recommendedActionColumn_.DefaultCellStyle.Alignment =
               DataGridViewContentAlignment.TopLeft;

            actionLinkColumn_ = new DataGridViewLinkColumn();
            actionLinkColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            actionLinkColumn_.MinimumWidth = 70;
            actionLinkColumn_.DataPropertyName = "ActionLink";
            actionLinkColumn_.DefaultCellStyle.Alignment =
               DataGridViewContentAlignment.TopLeft;

            statusColumn_ = new DataGridViewTextBoxColumn();
            statusColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            statusColumn_.DataPropertyName = "Status";
            statusColumn_.Name = "status_";
            statusColumn_.ReadOnly = true;
            statusColumn_.DefaultCellStyle.Alignment =
               DataGridViewContentAlignment.TopLeft;
            statusColumn_.Visible = false;

            // Use this data binding source. Do NOT create new
            // columns in the grid to overcome column color issues
            this.DataSource = bindingList_;
            this.CellFormatting += new DataGridViewCellFormattingEventHandler(StyledGrid_CellFormatting);
            this.Columns.AddRange(new DataGridViewColumn[] {
                settingColumn_, stateColumn_, recommendedActionColumn_,
                actionLinkColumn_, statusColumn_});
        }

        /// <summary>
        /// Event handler for the datagrid to specify colors in the grid cells
        /// when they are painted or modified by the user.
        /// </summary>
        ///
        /// <param name="sender">Generic sender object used to send the event</param>
        /// <param name="e">Event Arguments that specify the grid cell location</param>
        private void StyledGrid_CellFormatting(
           object sender, DataGridViewCellFormattingEventArgs e) {
            // Only the recommended action cell is coloured; every other column keeps whatever fore
            // colour the style already had.
            if (this.Columns[e.ColumnIndex].Name ==
                  "recommendedAction_")
            {
                // The status cell is read through the hidden status_ column, so that column must
                // stay in the grid even though it is never shown. The cast assumes the bound
                // Status value boxes as an Int32-compatible value; a null or differently typed
                // value would throw here.
                // Pass needs no action; ServiceDisabled and Warn offer Optimize.
                if ((Int32)this.Rows[e.RowIndex].Cells["status_"].Value ==
                         (Int32)DiagnosticStatus.Pass) {
                    e.CellStyle.ForeColor = Color.Green;
                }
                else if ((Int32)this.Rows[e.RowIndex].Cells["status_"].Value ==
                         (Int32)DiagnosticStatus.ServiceDisabled ||
                         (Int32)this.Rows[e.RowIndex].Cells["status_"].Value ==
                         (Int32)DiagnosticStatus.Warn) {
                    e.CellStyle.ForeColor = Color.Red;
                }
                else {
                    e.CellStyle.ForeColor = Color.Black;
                }
            }
            // Selection keeps the same text colour as the normal state, so a selected row still
            // shows green, red or black instead of the default highlight colour.
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Attributes property intended to be used to store or
        /// retrieve attribute values.
        /// </summary>
        ///
        /// <returns>Generic list of the BindingList wrapper object
        /// data type</returns>
        public IList<SystemConfigurationsWrapper> Attributes {
            // Returns the live binding list itself, so adding or removing through this property
            // changes the rows shown in the grid.
            get { return bindingList_; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the SystemConfigurationsGrid class
        /// </summary>
        public SystemConfigurationsGrid() {
            // If column setup throws, the half-built control is disposed before the exception
            // leaves the constructor.
            bool fSuccess = false;
            try {
                InitializeComponent();
                fSuccess = true;
            }
            finally {
                if (!fSuccess) {
                    this.Dispose(true);
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Adds an attribute to the datagrid.
        /// </summary>
        ///
        /// <param name="attribute">SystemConfigurationsWrapper
        /// object that contains attribute strings and values</param>
        public void Add(SystemConfigurationsWrapper attribute) {
            bindingList_.Add(attribute);
        }

        /// <summary>
        /// Clears the binding list and the grid
        /// </summary>
        public void Clear() {
            bindingList_.Clear();
        }
        #endregion
    }
}
