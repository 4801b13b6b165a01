/*
 * Shows a list of ToolsWrapper diagnostics in a read-only grid with single selection. Its four
 * columns bind by property name to Name, Description, Status and Action. Items added through Add
 * or through the Diagnostics list go into the binding list that backs the grid, so new rows appear
 * without rebinding. A CellFormatting handler colors the Action and Status text, and the selected
 * row's background, from the current cell values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace IntelSSDToolbox
{
	[System.Reflection.DefaultMember("Item")]
    public class ToolsGrid : StyledGrid
    {
        // Definitions for columns in the grid.
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn_;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusColumn_;
        private System.Windows.Forms.DataGridViewTextBoxColumn actionColumn_;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionColumn_;

        /// <summary>
        /// Set as the DataSource, so changes raised through this list reach the grid rows.
        /// </summary>
        private BindingList<ToolsWrapper> bindingList_;

        // Sets up the grid properties.
        private void InitializeComponent()
        {
            bindingList_ = new BindingList<ToolsWrapper>();
            DataSource = bindingList_;

            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            Size = new Size(691, 212);
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // nameColumn_
            // 
            nameColumn_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            nameColumn_.DataPropertyName = "Name";
            nameColumn_.MinimumWidth = 120;
            nameColumn_.HeaderText = ApplicationResources.ToolsGrid_Text_Name;
            nameColumn_.Name = "nameColumn_";
            nameColumn_.ReadOnly = true;

            nameColumn_.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

            // 
            // descriptionColumn_
            // 
            descriptionColumn_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            descriptionColumn_.DataPropertyName = "Description";
            descriptionColumn_.MinimumWidth = 185;
            descriptionColumn_.HeaderText = ApplicationResources.ToolsGrid_Text_Description;
            descriptionColumn_.Name = "descriptionColumn_";
            descriptionColumn_.ReadOnly = true;
            descriptionColumn_.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

            // 
            // statusColumn_
            // 
            statusColumn_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            statusColumn_.DataPropertyName = "Status";
            statusColumn_.MinimumWidth = 93;
            statusColumn_.Width = 93;
            statusColumn_.HeaderText = ApplicationResources.ToolsGrid_Text_Status;
            statusColumn_.Name = "statusColumn_";
            statusColumn_.ReadOnly = true;

            statusColumn_.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            // 
            // actionColumn_
            // 
            actionColumn_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            actionColumn_.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            actionColumn_.DataPropertyName = "Action";
            actionColumn_.HeaderText = ApplicationResources.ToolsGrid_Text_Action;
            actionColumn_.Name = "actionColumn_";

            actionColumn_.ReadOnly = true;
            actionColumn_.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

            CellFormatting += new DataGridViewCellFormattingEventHandler(this.StyledGrid_CellFormatting);

            Columns.AddRange(new DataGridViewColumn[]
                                 {
                                     nameColumn_,
                                     descriptionColumn_,
                                     statusColumn_,
                                     actionColumn_
                                 });
            ShowCellToolTips = false;
        }

        private void StyledGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            #region Grid Color Styling
            if (Columns[e.ColumnIndex].Name == "actionColumn_")
            {
                // An Optimizer action gets black text, Pass gets green, and any other value,
                // including an empty string, gets red.
                if ((string)Rows[e.RowIndex].Cells["actionColumn_"].Value == ApplicationResources.DiagnosticAction_Optimizer)
                {
                    e.CellStyle.ForeColor = Color.Black;
                    e.CellStyle.SelectionForeColor = Color.RoyalBlue;
                }
                else if ((string)Rows[e.RowIndex].Cells["actionColumn_"].Value != ApplicationResources.DiagnosticAction_Pass)
                {
                    e.CellStyle.ForeColor = Color.Red;
                }
                else
                {
                    e.CellStyle.ForeColor = Color.Green;
                }
            }
            else if (Columns[e.ColumnIndex].Name == "statusColumn_")
            {
                // Status text other than the two system configuration summaries keeps its default
                // color.
                if ((string)e.Value == ApplicationResources.Diagnostic_systemConfig_status_NOToptimal)
                {
                    e.CellStyle.ForeColor = Color.Red;
                }
                else if ((string)e.Value == ApplicationResources.Diagnostic_systemConfig_status_optimal)
                {
                    e.CellStyle.ForeColor = Color.Green;
                }
            }

            // Only the first selected row is styled here; with MultiSelect off, that is the single
            // selected row.
            if ((SelectedRows.Count > 0) && e.RowIndex == SelectedRows[0].Index)
            {
                // For example, an action of Pass gives a green highlight unless the row's status
                // cell is empty, in which case it gives royal blue. An empty action or Optimizer
                // also gives royal blue, and any other non-empty action, such as the details
                // action, gives red.
                if ((string)Rows[e.RowIndex].Cells["actionColumn_"].Value != ApplicationResources.DiagnosticAction_Pass
                    && !string.IsNullOrEmpty((string)Rows[e.RowIndex].Cells["actionColumn_"].Value)
                    && (string)Rows[e.RowIndex].Cells["actionColumn_"].Value != ApplicationResources.DiagnosticAction_Optimizer)
                {
                    e.CellStyle.SelectionBackColor = Color.Red;
                    e.CellStyle.SelectionForeColor = Color.White;
                }
                else if (string.IsNullOrEmpty((string)Rows[e.RowIndex].Cells["actionColumn_"].Value) || (string)Rows[e.RowIndex].Cells["statusColumn_"].Value == string.Empty
                    || (string)Rows[e.RowIndex].Cells["actionColumn_"].Value == ApplicationResources.DiagnosticAction_Optimizer)
                {
                    e.CellStyle.SelectionBackColor = Color.RoyalBlue;
                    e.CellStyle.SelectionForeColor = Color.White;
                }
                else
                {
                    e.CellStyle.SelectionBackColor = Color.Green;
                    e.CellStyle.SelectionForeColor = Color.White;
                }
            }
            #endregion
        }

        /// <summary>
        /// The tools shown on the grid.
        /// </summary>
        public IList<ToolsWrapper> Diagnostics
        {
            get
            {
                // Returns the live binding list, not a copy, so callers that add or remove items
                // change the grid's rows.
                return bindingList_;
            }
        }

        /// <summary>
        /// Constructor for the ToolsGrid
        /// </summary>
        public ToolsGrid()
        {
            bool bFailed = true;
            try
            {
                InitializeComponent();
                bFailed = false;
            }
            finally
            {
                // Disposing when InitializeComponent throws releases the partly built control
                // before the exception leaves the constructor.
                if (bFailed)
                    Dispose (true);
            }
        }

        public void SetNameHeaderText(String text)
        {
            nameColumn_.HeaderText = text;
        }

        public void SetActionHeaderText(String text)
        {
            actionColumn_.HeaderText = text;
        }

        // Adds a diagnostic to the binding list.
        public void Add(ToolsWrapper diagnostic)
        {
            bindingList_.Add(diagnostic);
        }
   	}
}
