using System.Drawing;
using System.Windows.Forms;

namespace controls
{
    /// <summary>
    /// Background of an activity screen: a dark band (panel_top) with the title, a Help link and
    /// the drive's picture, label and name, above a white area (panel_bottom) for the screen.
    /// </summary>
    public class ActivityHeader : UserControl
    {
        public Panel panel_top = new Panel();
        public Panel panel_bottom = new Panel();
        public PictureBox picture_drive = new PictureBox();
        public Label label_drive = new Label();
        private Label label_header = new Label();
        private Label label_name = new Label();
        private LinkLabel link_help = new LinkLabel();

        public delegate void HelpClickedHandler();
        public event HelpClickedHandler HelpClicked;

        public string HomeTooltip { get; set; }
        public string BackTooltip { get; set; }
        public bool HideBack { get; set; }

        public string HeaderText
        {
            get { return label_header.Text; }
            set { label_header.Text = value; }
        }

        public string DriveName
        {
            get { return label_name.Text; }
            set { label_name.Text = value; }
        }

        public bool HideLabel
        {
            get { return !label_drive.Visible; }
            set { label_drive.Visible = !value; }
        }

        public ActivityHeader()
        {
            panel_top.Dock = DockStyle.Top;
            panel_top.BackColor = Color.FromArgb(0, 60, 113);
            panel_bottom.Dock = DockStyle.Fill;
            panel_bottom.BackColor = Color.White;
            label_header.SetBounds(12, 10, 380, 30);
            label_header.Font = new Font(Font.FontFamily, 15, FontStyle.Bold);
            label_header.ForeColor = Color.White;
            label_name.SetBounds(12, 48, 380, 20);
            label_name.ForeColor = Color.White;
            link_help.SetBounds(12, 72, 100, 20);
            link_help.Text = ApplicationResources.ActivityHeader_Text_Help;
            link_help.LinkColor = Color.White;
            link_help.LinkClicked += link_help_LinkClicked;
            picture_drive.SetBounds(430, 8, 60, 50);
            picture_drive.BackgroundImageLayout = ImageLayout.Zoom;
            label_drive.SetBounds(400, 62, 120, 20);
            label_drive.ForeColor = Color.White;
            label_drive.TextAlign = ContentAlignment.TopCenter;
            panel_top.Controls.AddRange(new Control[] { label_header, label_name, link_help, picture_drive, label_drive });
            Controls.Add(panel_bottom);
            Controls.Add(panel_top);
        }

        private void link_help_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (HelpClicked != null)
            {
                HelpClicked();
            }
        }
    }
}
