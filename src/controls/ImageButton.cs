using System.Drawing;
using System.Windows.Forms;

namespace controls
{
    /// <summary>
    /// A flat button drawn as a filled box with its text, grey while disabled; a click raises
    /// Clicked.
    /// </summary>
    public class ImageButton : Button
    {
        public delegate void ClickedHandler(ImageButton e);
        public event ClickedHandler Clicked;

        public bool CanActive { get; set; }
        public bool Selected { get; set; }

        public ImageButton()
        {
            FlatStyle = FlatStyle.Flat;
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            if (Clicked != null)
            {
                Clicked(this);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
            using (Brush brush = new SolidBrush(Enabled ? Color.FromArgb(0, 113, 197) : Color.LightGray))
            {
                e.Graphics.FillRectangle(brush, 2, 2, Width - 4, Height - 4);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Color.White);
        }
    }

    /// <summary>
    /// The Start and Stop buttons of an activity screen.
    /// </summary>
    public class Button_Activity : ImageButton
    {
    }
}
