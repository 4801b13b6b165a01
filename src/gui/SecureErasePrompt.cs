/*
 * Shows a single controls.Prompt asking the user to confirm a secure erase and turns the answer
 * into the form's DialogResult. The constructor first builds the layout, then fills the prompt's
 * header, instruction, warning and yes/no texts from the "gui.PromptSecureEraseText" resources.
 * When the prompt raises Selection, prompt_Selection sets OK or Cancel, which closes the form if
 * it was opened with ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace gui
{
    public class SecureErasePrompt : Form
    {
        public controls.Prompt prompt_erase;
        private System.ComponentModel.Container components = null;

        public SecureErasePrompt()
        {
            // prompt_erase is created here, so this call must come before the resource strings are
            // assigned to it.
            InitializeComponent();

            ResourceManager rm = new ResourceManager("gui.PromptSecureEraseText", System.Reflection.Assembly.GetExecutingAssembly());
            
            prompt_erase.HeaderText = rm.GetString("HeaderText");
            prompt_erase.InstructionText = rm.GetString("InstructionText");
            prompt_erase.NoText = rm.GetString("NoText");
            prompt_erase.WarningText = rm.GetString("WarningText");
            prompt_erase.YesText = rm.GetString("YesText");

            // All five strings are already copied into the prompt, so the cached resource sets can
            // be released.
            rm.ReleaseAllResources();

            if (rm is IDisposable)
                ((IDisposable)rm).Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecureErasePrompt));
            this.prompt_erase = new controls.Prompt();
            this.SuspendLayout();
            // 
            // prompt_erase
            // 
            resources.ApplyResources(this.prompt_erase, "prompt_erase");
            this.prompt_erase.BackColor = System.Drawing.Color.White;
            this.prompt_erase.DriveDescription = "";
            this.prompt_erase.DriveImage = null;
            this.prompt_erase.DriveText = "";
            this.prompt_erase.MessageOnly = false;
            this.prompt_erase.Name = "prompt_erase";
            this.prompt_erase.Selection += new controls.Prompt.SelectionHandler(this.prompt_Selection);
            // 
            // SecureErasePrompt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.prompt_erase);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SecureErasePrompt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Events

        /// <summary>
        /// A true result gives OK; anything else gives Cancel.
        /// </summary>
        void prompt_Selection(bool passed)
        {
            if (passed)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

#endregion
    }
}
