using System.Drawing;
using System.Windows.Forms;

namespace controls
{
    /// <summary>
    /// A question about a drive: header, the drive's picture and texts, instructions, a warning,
    /// and Yes and No buttons that raise Selection(true) and Selection(false).
    /// </summary>
    public class Prompt : UserControl
    {
        private Label label_header = new Label();
        private Panel panel_drive = new Panel();
        private PictureBox picture_drive = new PictureBox();
        private Label label_drive = new Label();
        private Label label_description = new Label();
        private RichTextBox text_instruction = new RichTextBox();
        private Label label_warning = new Label();
        private FlowLayoutPanel flow_buttons = new FlowLayoutPanel();
        private ImageButton button_yes = new ImageButton();
        private ImageButton button_no = new ImageButton();

        public delegate void SelectionHandler(bool passed);
        public event SelectionHandler Selection;

        public string HeaderText
        {
            get { return label_header.Text; }
            set { label_header.Text = value; }
        }

        public string InstructionText
        {
            get { return text_instruction.Text; }
            set { text_instruction.Text = value; }
        }

        public string WarningText
        {
            get { return label_warning.Text; }
            set { label_warning.Text = value; }
        }

        public string YesText
        {
            get { return button_yes.Text; }
            set { button_yes.Text = value; }
        }

        public string NoText
        {
            get { return button_no.Text; }
            set { button_no.Text = value; }
        }

        public string DriveText
        {
            get { return label_drive.Text; }
            set { label_drive.Text = value; }
        }

        public string DriveDescription
        {
            get { return label_description.Text; }
            set { label_description.Text = value; }
        }

        public Image DriveImage
        {
            get { return picture_drive.BackgroundImage; }
            set { picture_drive.BackgroundImage = value; }
        }

        /// <summary>
        /// A message needs no choice: only the Yes button shows.
        /// </summary>
        public bool MessageOnly
        {
            get { return !button_no.Visible; }
            set { button_no.Visible = !value; }
        }

        public Prompt()
        {
            label_header.Dock = DockStyle.Top;
            label_header.Height = 40;
            label_header.Padding = new Padding(8, 0, 0, 0);
            label_header.TextAlign = ContentAlignment.MiddleLeft;
            label_header.BackColor = Color.FromArgb(0, 60, 113);
            label_header.ForeColor = Color.White;
            label_header.Font = new Font(Font.FontFamily, 12, FontStyle.Bold);
            panel_drive.Dock = DockStyle.Top;
            panel_drive.Height = 56;
            picture_drive.SetBounds(8, 4, 48, 48);
            picture_drive.BackgroundImageLayout = ImageLayout.Zoom;
            label_drive.SetBounds(64, 8, 340, 18);
            label_drive.Font = new Font(Font, FontStyle.Bold);
            label_description.SetBounds(64, 28, 340, 18);
            panel_drive.Controls.AddRange(new Control[] { picture_drive, label_drive, label_description });
            label_warning.Dock = DockStyle.Top;
            label_warning.Height = 40;
            label_warning.Padding = new Padding(8, 4, 8, 0);
            label_warning.ForeColor = Color.Red;
            label_warning.Font = new Font(Font, FontStyle.Bold);
            text_instruction.Dock = DockStyle.Fill;
            text_instruction.ReadOnly = true;
            text_instruction.BorderStyle = BorderStyle.None;
            text_instruction.BackColor = Color.White;
            flow_buttons.Dock = DockStyle.Bottom;
            flow_buttons.Height = 40;
            flow_buttons.FlowDirection = FlowDirection.RightToLeft;
            button_yes.Size = new Size(85, 29);
            button_no.Size = button_yes.Size;
            button_yes.Clicked += button_Clicked;
            button_no.Clicked += button_Clicked;
            flow_buttons.Controls.Add(button_no);
            flow_buttons.Controls.Add(button_yes);
            Controls.Add(text_instruction);
            Controls.Add(flow_buttons);
            Controls.Add(label_warning);
            Controls.Add(panel_drive);
            Controls.Add(label_header);
        }

        private void button_Clicked(ImageButton e)
        {
            // Yes answers true, No false.
            if (Selection != null)
            {
                Selection(e == button_yes);
            }
        }
    }
}
