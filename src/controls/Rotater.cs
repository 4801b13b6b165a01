using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace controls
{
    /// <summary>
    /// Busy indicator: an arc that turns while the control exists.
    /// </summary>
    public class Rotater : PictureBox
    {
        private Timer timer_ = new Timer();
        private int angle_;

        public Rotater()
        {
            timer_.Interval = 100;
            timer_.Tick += timer_Tick;
            timer_.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            angle_ = (angle_ + 30) % 360;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(Color.FromArgb(0, 113, 197), 3))
            {
                e.Graphics.DrawArc(pen, 3, 3, Width - 7, Height - 7, angle_, 270);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer_.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
