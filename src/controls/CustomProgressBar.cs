using System;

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
            set { SetPercent(value); }
        }

        /// <summary>
        /// Sets Percent; it fits a progress event as its handler.
        /// </summary>
        public void SetPercent(int percent)
        {
            // Progress is reported on the scan's thread; the bar is set on its own.
            if (InvokeRequired)
            {
                BeginInvoke(new ToolboxFunction.ProgressHandler(SetPercent), percent);
                return;
            }
            Value = Math.Max(0, Math.Min(100, percent));
        }
    }
}
