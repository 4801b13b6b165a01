namespace gui
{
    /// <summary>
    /// Turns a DiagnosticStatus code into the text the panels show.
    /// </summary>
    public class StatusParser
    {
        public static string ParseStatus(int status)
        {
            return ToolboxFunctions.EvalDiagnosticStatus(status);
        }
    }
}
