/*
 * Owner-draws each row of a drive list: ComboBoxDrawItem looks up the row's drive in Manager by
 * item index, picks a text color from selection and drive flags, repaints the background, then
 * draws the row text and a capacity label. Manager must be set before any row is drawn.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class ColorDriveComboBox : ListBox
{
    public DriveManager Manager;

    public void ComboBoxDrawItem(object sender, DrawItemEventArgs e)
    {
        double TempGB;        
        Color TextColor;
        string SizeText;
        DriveDescription Box = null;
        string Item = null;
        SizeText = null;

        // Index -1 means there is no item, so nothing is painted, not even the background.
        if (e.Index > -1)
        {

            TextColor = new Color();

            // Determine text color depending on the state
            Box = Manager.GetDrive(e.Index).Info;
            // Selection overrides the drive flags; other rows are grey when not connectable, else
            // blue or black by IsIntel.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                TextColor = Color.White;
            }
            else if (!Box.IsConnectable)
            {
                TextColor = Color.LightGray;
            }
            else if (Box.IsIntel)
            {
                TextColor = Color.Blue;
            }
            else if (!Box.IsIntel)
            {
                TextColor = Color.Black;
            }
            else
            {
                TextColor = Color.LightGray;
            }
            // Clearing the Selected flag makes DrawBackground fill with RoyalBlue rather than the
            // system highlight color.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // Inverse background color for highlighted items
                e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ DrawItemState.Selected, e.ForeColor, Color.RoyalBlue);
            }
            else
            {
                // to paint the background of to deactivate old highlighted items
                e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State, e.ForeColor, Color.White);
            }

            // draw the default stuff
            e.DrawBackground();

            // And now our own drawings            
            Rectangle Rect = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height-4);

            Item = Manager.ToString(e.Index);

            // Text starts past a square as wide as the row is tall and spans half the row width.
            RectangleF BoxTextRect = new RectangleF(e.Bounds.Left + Rect.Width, e.Bounds.Top, (float)(e.Bounds.Width / 2.0), e.Bounds.Height);

            using (SolidBrush TextBrush = new SolidBrush(TextColor))
            {
                // Draws with the control's Font, not the font carried by the event.
                e.Graphics.DrawString(Item, Font, TextBrush, BoxTextRect);
            }
            // object size

            SizeText = "";
            
            // Capacity is taken as gigabytes and divided by 1024 per unit step: 2048 gives 2 TB,
            // 1572864 gives 1536 then 1.5 PB, and 465.76 shows as 465.8 GB through the 0.# format.
            TempGB = Box.Capacity;
            
            // Zero capacity draws no size label.
            if (TempGB != 0)
            {
                if (TempGB < 1024)
                {
                    SizeText = String.Format("{0:0.#}" + " " + ApplicationResources.ColorDriveComboBox_Text_Gigabyte, TempGB);
                }
                else
                {
                    TempGB = TempGB / 1024;
                    if (TempGB >= 1024)
                    {
                        TempGB = TempGB / 1024;
                        SizeText = String.Format("{0:0.#}" + " " + ApplicationResources.ColorDriveComboBox_Text_Petabyte, TempGB);
                    }
                    else
                    {
                        SizeText = String.Format("{0:0.#}" + " " + ApplicationResources.ColorDriveComboBox_Text_Terabyte, TempGB);
                    }
                }

                // The size label uses a fixed 230-pixel offset and 60-pixel width that do not
                // follow the row width.
                RectangleF ObjSizeRect = new RectangleF(e.Bounds.Left + Rect.Width + 230, e.Bounds.Top, 60, e.Bounds.Height);

                using (SolidBrush TextBrush = new SolidBrush(TextColor))
                {
                    e.Graphics.DrawString(SizeText, Font, TextBrush, ObjSizeRect);
                }
            }

            e.DrawFocusRectangle();

        }
    }

}
