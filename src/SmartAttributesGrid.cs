using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Grid of the SMART attributes panel.
/// </summary>
public class SmartAttributesGrid : StyledGrid
{
    private BindingList<SmartAttributeWrapper> bindingList_ = new BindingList<SmartAttributeWrapper>();

    public IList<SmartAttributeWrapper> Attributes
    {
        get { return bindingList_; }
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
