namespace gui
{
    /// <summary>
    /// Holds no members, so creating an instance gives nothing to call or read.
    /// </summary>
    public class StatusParser
    {
    }
}
