using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Grid of the SMART attributes panel, one bound column per SmartAttributeWrapper value. The
/// panel removes "worstColumn_" for IsIntel drives.
/// </summary>
public class SmartAttributesGrid : StyledGrid
{
    private BindingList<SmartAttributeWrapper> bindingList_;

    private void InitializeComponent()
    {
        bindingList_ = new BindingList<SmartAttributeWrapper>();
        // Own binding context: Mono binds a grid only when it has one as DataSource is set, and
        // the export reads the rows of a grid that may never have been shown.
        BindingContext = new BindingContext();
        DataSource = bindingList_;

        SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        MultiSelect = false;

        Columns.AddRange(new DataGridViewColumn[]
                             {
                                 NewColumn("nameColumn_", "Name", "ID", 40),
                                 NewColumn("descriptionColumn_", "Description", "Description", 185),
                                 NewColumn("statusColumn_", "Status", "Status", 50),
                                 NewColumn("valueColumn_", "Value", "Value", 50),
                                 NewColumn("thresholdColumn_", "Threshold", "Threshold", 50),
                                 NewColumn("worstColumn_", "Worst", "Worst", 50),
                                 NewColumn("rawColumn_", "Raw", "Raw", 80)
                             });
        Columns["rawColumn_"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    }

    private DataGridViewTextBoxColumn NewColumn(string name, string property, string header, int minimumWidth)
    {
        DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
        column.DataPropertyName = property;
        column.MinimumWidth = minimumWidth;
        column.HeaderText = header;
        column.Name = name;
        column.ReadOnly = true;
        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
        return column;
    }

    public IList<SmartAttributeWrapper> Attributes
    {
        get { return bindingList_; }
    }

    public SmartAttributesGrid()
    {
        bool bFailed = true;
        try
        {
            InitializeComponent();
            bFailed = false;
        }
        finally
        {
            if (bFailed)
                Dispose(true);
        }
    }

    public void Add(SmartAttributeWrapper attribute)
    {
        bindingList_.Add(attribute);
    }

    public void Clear()
    {
        bindingList_.Clear();
    }
}
