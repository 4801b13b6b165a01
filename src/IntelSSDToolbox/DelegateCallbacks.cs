/*
 * Signatures for reading and writing a control property named by a string.
 */
using System.Windows.Forms;

namespace IntelSSDToolbox
{
    delegate object GetControlValueCallback(Control control, string propName);
    delegate void SetControlValueCallback(Control control, string propName, object propValue);
}
