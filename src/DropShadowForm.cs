using System;
using System.Windows.Forms;
using System.Security.Permissions;

/// <summary>
/// Drop shadow form.
/// </summary>
public class DropShadowForm : Form
{
    /// <summary>
    /// Drop shadow
    /// </summary>
    private const int CS_DROPSHADOW = 0x20000;

    /// <summary>
    /// Is drop shadow supported?
    /// </summary>
    /// 
    /// <value>
    /// True if drop shadow supported, false if not.
    /// </value>
    private static bool IsDropShadowSupported
    {
        get
        {
            // Drop shadows are supported from Windows NT 5.1 on
            OperatingSystem theOsAsOperatingSystem = Environment.OSVersion;
            // Version comparison means 5.1 and later, including all 6.x and later versions, get
            // the shadow.
            bool retVal = theOsAsOperatingSystem.Platform == PlatformID.Win32NT && theOsAsOperatingSystem.Version.CompareTo(new Version(5, 1, 0, 0)) >= 0;

            return retVal;
        }
    }

    /// <summary>
    /// Gets the create parameters.
    /// </summary>
    /// 
    /// <value>
    /// The create parameters.
    /// </value>
    protected override CreateParams CreateParams
    {
        [SecurityPermission(SecurityAction.LinkDemand,
        UnmanagedCode = true)]
        get
        {
            CreateParams cp = null;

            cp = base.CreateParams;
            if (IsDropShadowSupported == true)
            {
                // Adds the class style bit to the window class when the handle is created, so the
                // check runs only at handle creation.
                cp.ClassStyle |= CS_DROPSHADOW;
            }

            return cp;
        }
    }
}
