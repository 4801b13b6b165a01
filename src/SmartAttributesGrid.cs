using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Grid of the SMART attributes panel, one bound column per SmartAttributeWrapper value. The
/// panel removes "worstColumn_" for IsIntel drives.
/// </summary>
public class SmartAttributesGrid : StyledGrid
{
    private BindingList<SmartAttributeWrapper> bindingList_ = new BindingList<SmartAttributeWrapper>();

    public IList<SmartAttributeWrapper> Attributes
    {
        get { return bindingList_; }
    }

    public SmartAttributesGrid()
    {
        // Own binding context: Mono binds a grid only when it has one as DataSource is set, and
        // the export reads the rows of a grid that may never have been shown.
        BindingContext = new BindingContext();
        DataSource = bindingList_;

        SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        MultiSelect = false;
        DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

        Columns.Add(NewColumn("nameColumn_", "Name", "ID", 40));
        Columns.Add(NewColumn("descriptionColumn_", "Description", "Description", 185));
        Columns.Add(NewColumn("statusColumn_", "Status", "Status", 50));
        Columns.Add(NewColumn("valueColumn_", "Value", "Value", 50));
        Columns.Add(NewColumn("thresholdColumn_", "Threshold", "Threshold", 50));
        Columns.Add(NewColumn("worstColumn_", "Worst", "Worst", 50));
        Columns.Add(NewColumn("rawColumn_", "Raw", "Raw", 80));
        Columns["rawColumn_"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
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
