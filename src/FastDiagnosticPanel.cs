/*
 * Builds the fast variant of the diagnostic panel: the base constructor lays out the grid, buttons
 * and background worker, then this constructor sets the grid heading and adds the fast read scan
 * and fast data-integrity scan as the rows the inherited scan loop works through.
 */
using System.Windows.Forms;

/**********************************************************************************************//**
* @class    FastDiagnosticPanel
*
* @brief    Fast diagnostic panel.
*************************************************************************************************/
public class FastDiagnosticPanel : DiagnosticPanel
{
    /**********************************************************************************************//**
    * @fn  public FastDiagnosticPanel(Form form)    : base(form)
    *
    * @brief    Constructor. :base
    *
    * @param    form    The form.
    *************************************************************************************************/
    public FastDiagnosticPanel(Form form)
        : base(form)
    {
        // If setting the header or adding a row throws, fSuccess stays false and the finally block
        // disposes the half-built panel while the exception still propagates.
        bool fSuccess = false;
        try
        {
            this.Parent = form;
            this.lblDiagnosticHeader.Text = ApplicationResources.lblGridHeader_FastDiagnostic;
            this.diagnosticGrid.Add(new DiagnosticFastReadScan());
            this.diagnosticGrid.Add(new DiagnosticFastDataIntegrityScan());
            fSuccess = true;
        }
        finally
        {
            if (!fSuccess)
            {
                Dispose();
            }
        }
    }
}
