using System;
using System.Windows.Forms;

namespace controls
{
    /// <summary>
    /// The program's percent bar; Percent may be set from any thread and is kept within 0..100.
    /// </summary>
    public class CustomProgressBar : StyledProgressBar
    {
        public int Percent
        {
            get { return Value; }
            set
            {
                if (InvokeRequired)
                    BeginInvoke((MethodInvoker)delegate { Percent = value; });
                else
                    Value = Math.Max(0, Math.Min(100, value));
            }
        }
    }
}
