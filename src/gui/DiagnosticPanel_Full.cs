/*
 * Sets up the base diagnostic panel for the full diagnostic, pairing the Full_Diagnostic help page
 * with the Header_Full and Description_Full strings before InitializeGUI runs with the running
 * flag.
 */
namespace gui
{
    using Interfaces;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public class DiagnosticPanel_Full : DiagnosticPanel
    {
        public DiagnosticPanel_Full(IDiagnosticScan diagnosticScan, [MarshalAs(UnmanagedType.U1)] bool running, Image image_drive, string image_text, string drive_text, int width, int top_height, int bottom_height) : base(diagnosticScan, running, image_drive, image_text, drive_text, width, top_height, bottom_height)
        {
            try
            {
                this.help_page = "Full_Diagnostic.htm";
                System.Resources.ResourceManager manager = new System.Resources.ResourceManager("gui.DiagnosticText", typeof(DiagnosticPanel).Assembly);
                this.activityHeader.HeaderText = manager.GetString("Header_Full");
                this.label_description.Text = manager.GetString("Description_Full");
                base.InitializeGUI(running);
            }
            catch
            {
                // If any of these steps throws, Dispose(true) runs on the partly built panel, and
                // the bare throw keeps the original stack trace.
                base.Dispose(true);
                throw;
            }
        }
    }
}
