/*
 * Draws a progress bar by hand: the constructor fixes the range at 0 to 100 and turns on user
 * painting so OnPaint replaces the system drawing, and OnPaint fills a green gradient strip
 * proportional to Value inside a 2-pixel margin, then centres the value with a percent sign over
 * it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

/**********************************************************************************************//**
* @class    StyledProgressBar
*
* @brief    A styled progress bar.
*************************************************************************************************/
public class StyledProgressBar : ProgressBar
{
    /** @brief  The margin */
    private static int margin = 2;

    /**********************************************************************************************//**
    * @fn  public StyledProgressBar()
    *
    * @brief    Constructor.
    *************************************************************************************************/
    public StyledProgressBar()
    {
        bool fSuccess = false;
        try
        {
            this.Font = new Font("Tahoma", 9, FontStyle.Bold);
            // The range is pinned to 0–100, so the text drawn as Value plus "%" reads as a
            // percentage.
            Minimum = 0;
            Maximum = 100;

            // For rendering progress bar with rounded corners
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            fSuccess = true;
        }
        finally
        {
            if (!fSuccess)
            {
                Dispose();
            }
        }
    }

    /**********************************************************************************************//**
    * @fn  protected override void StyledProgressBar.OnPaint(PaintEventArgs e)
    *
    * @brief    Executes the 'paint' action.
    *
    * @param    e    Paint event information.
    *************************************************************************************************/
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics gfx = null;
        StringFormat textFormat = null;
        LinearGradientBrush gradientBrush = null;
        Brush brush = null;
        try
        {
            base.OnPaint(e);
            gfx = e.Graphics;
            gfx.SmoothingMode = SmoothingMode.HighQuality;

            // Integer arithmetic multiplies before dividing so small values are not truncated to
            // zero; with Value 50, range 0–100 and a 410-pixel-wide control, (50 − 0) × (410 − 4)
            // / 100 gives a 203-pixel bar.
            int diff = Value - Minimum;
            diff = diff * (Size.Width - margin * 2);
            diff = diff / (Maximum - Minimum);

            // Draw green rectangles
            //
            Rectangle boundsRect = this.ClientRectangle;
            Rectangle barRect = new Rectangle(this.ClientRectangle.X + margin, this.ClientRectangle.Y + margin,
                                              diff, boundsRect.Height - margin * 2);

            // Draw the preliminary background that makes the progress-bar look like something
            if (Application.RenderWithVisualStyles)
            {
                ProgressBarRenderer.DrawHorizontalBar(gfx, this.ClientRectangle);
            }

            // Draw the rectangle for the bar
            Color darkGreenColor = Color.Green;
            Color lightGreenColor = Color.Lime;
            // The gradient spans the whole client area at 90 degrees, so colour changes top to
            // bottom; SetBlendTriangularShape(0.2f) puts the lime peak 20% of the way down and
            // fades back to green below it.
            gradientBrush = new LinearGradientBrush(this.ClientRectangle, darkGreenColor, lightGreenColor, 90);
            gradientBrush.SetBlendTriangularShape(0.2f);

            gfx.FillRectangle(gradientBrush, barRect);

            // Writing the string
            //
            textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;

            brush = new SolidBrush(Color.Black);
            RectangleF boundsRectF = this.ClientRectangle;
            gfx.DrawString(this.Value + "%", this.Font, brush, boundsRectF, textFormat);
        }
        finally
        {
            // The Graphics comes from the PaintEventArgs and is not disposed here; only objects
            // created in this method are released, and the null checks cover an exception thrown
            // before they were made.
            if (textFormat != null) textFormat.Dispose();
            if (gradientBrush != null) gradientBrush.Dispose();
            if (brush != null) brush.Dispose();
        }
    }
}
