/*
 * Builds the full variant of the diagnostic panel: after the base constructor lays out the grid,
 * buttons and background worker, this constructor sets the grid heading and adds the full read
 * scan and full data-integrity scan as the rows the inherited scan loop works through.
 */
using System.Windows.Forms;

/**********************************************************************************************//**
* @class    FullDiagnosticPanel
*
* @brief    Full diagnostic panel.
*************************************************************************************************/
public class FullDiagnosticPanel : DiagnosticPanel
{
    /**********************************************************************************************//**
    * @fn  public FullDiagnosticPanel(Form form)
    *
    * @brief    Constructor.
    *
    * @param    form    The form.
    *************************************************************************************************/
    public FullDiagnosticPanel(Form form)
        : base(form)
    {
        // Any exception before fSuccess is set leaves it false, so the finally block disposes the
        // partly built panel and the exception still propagates.
        bool fSuccess = false;
        try
        {
            this.Parent = form;
            this.lblDiagnosticHeader.Text = ApplicationResources.lblGridHeader_FullDiagnostic;
            this.diagnosticGrid.Add(new DiagnosticFullReadScan());
            this.diagnosticGrid.Add(new DiagnosticFullDataIntegrityScan());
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
