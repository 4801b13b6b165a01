using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Grid of the diagnostic panels: one row per diagnostic with its name, status and action.
/// </summary>
public class DiagnosticGrid : StyledGrid
{
    private BindingList<DiagnosticWrapper> bindingList_ = new BindingList<DiagnosticWrapper>();

    public IList<DiagnosticWrapper> Diagnostics
    {
        get { return bindingList_; }
    }

    public void Add(DiagnosticWrapper diagnostic)
    {
        bindingList_.Add(diagnostic);
    }

    public DiagnosticGrid()
    {
        DataSource = bindingList_;
    }
}
