/*
 * Configures the base diagnostic panel for the quick diagnostic. After the base constructor runs,
 * it sets the help page, loads the header and description text from the gui.DiagnosticText
 * resources, and then calls InitializeGUI with the running flag.
 */
namespace gui
{
    using Interfaces;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public class DiagnosticPanel_Fast : DiagnosticPanel
    {
        public DiagnosticPanel_Fast(IDiagnosticScan diagnosticScan, [MarshalAs(UnmanagedType.U1)] bool running, Image image_drive, string image_text, string drive_text, int width, int top_height, int bottom_height) : base(diagnosticScan, running, image_drive, image_text, drive_text, width, top_height, bottom_height)
        {
            try
            {
                this.help_page = "Quick_Diagnostic.htm";
                System.Resources.ResourceManager manager = new System.Resources.ResourceManager("gui.DiagnosticText", typeof(DiagnosticPanel).Assembly);
                this.activityHeader.HeaderText = manager.GetString("Header_Quick");
                this.label_description.Text = manager.GetString("Description_Quick");
                base.InitializeGUI(running);
            }
            catch
            {
                // On any failure the half-built panel is disposed before the exception is
                // rethrown, so the caller still sees the original error.
                base.Dispose(true);
                throw;
            }
        }
    }
}
