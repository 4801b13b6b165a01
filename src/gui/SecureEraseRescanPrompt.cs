/*
 * Shows a title, read-only text and a Rotater control, with no close button because ControlBox is
 * off. The title and body text come from the "gui.PromptSecureEraseRescanText" resources after the
 * layout is built. The class has no event handlers and sets no DialogResult.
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
    public class SecureEraseRescanPrompt : Form
    {
        private controls.CustomTableLayoutPanel table;
        private System.Windows.Forms.Panel panel_overlap;
        private System.Windows.Forms.Label label_title;
        private System.Windows.Forms.Panel panel;
        private controls.CustomFlowLayoutPanel flow;
        private System.Windows.Forms.RichTextBox text;
        private controls.Rotater rotater;
        private System.ComponentModel.Container components = null;

        public SecureEraseRescanPrompt()
        {
            InitializeComponent();

            ResourceManager rm = new ResourceManager("gui.PromptSecureEraseRescanText", System.Reflection.Assembly.GetExecutingAssembly());

            this.text.Text = rm.GetString("Text");
            this.label_title.Text = rm.GetString("Title");

            // Both strings are already assigned, so the cached resource sets can be released.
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

        /// <summary>
        /// Each container is suspended before being filled and resumed only after everything is
        /// configured, so layout runs once; the Rotater's BeginInit/EndInit brackets its setup the
        /// same way.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecureEraseRescanPrompt));
            this.table = new controls.CustomTableLayoutPanel();
            this.panel_overlap = new System.Windows.Forms.Panel();
            this.label_title = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.text = new System.Windows.Forms.RichTextBox();
            this.flow = new controls.CustomFlowLayoutPanel();
            this.rotater = new controls.Rotater();
            this.table.SuspendLayout();
            this.panel_overlap.SuspendLayout();
            this.panel.SuspendLayout();
            this.flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rotater)).BeginInit();
            this.SuspendLayout();
            // 
            // table
            // 
            resources.ApplyResources(this.table, "table");
            this.table.Controls.Add(this.panel_overlap, 0, 0);
            this.table.Controls.Add(this.panel, 0, 1);
            this.table.Name = "table";
            // 
            // panel_overlap
            // 
            resources.ApplyResources(this.panel_overlap, "panel_overlap");
            this.panel_overlap.Controls.Add(this.label_title);
            this.panel_overlap.MinimumSize = new System.Drawing.Size(250, 30);
            this.panel_overlap.Name = "panel_overlap";
            // 
            // label_title
            // 
            resources.ApplyResources(this.label_title, "label_title");
            this.label_title.BackColor = System.Drawing.Color.Transparent;
            this.label_title.ForeColor = System.Drawing.Color.White;
            this.label_title.Name = "label_title";
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.text);
            this.panel.Controls.Add(this.flow);
            this.panel.Name = "panel";
            // 
            // text
            // 
            resources.ApplyResources(this.text, "text");
            this.text.BackColor = System.Drawing.Color.White;
            this.text.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.text.Name = "text";
            this.text.ReadOnly = true;
            // 
            // flow
            // 
            resources.ApplyResources(this.flow, "flow");
            this.flow.Controls.Add(this.rotater);
            this.flow.MinimumSize = new System.Drawing.Size(376, 26);
            this.flow.Name = "flow";
            // 
            // rotater
            // 
            resources.ApplyResources(this.rotater, "rotater");
            this.rotater.BackColor = System.Drawing.Color.Transparent;
            this.rotater.MaximumSize = new System.Drawing.Size(26, 26);
            this.rotater.MinimumSize = new System.Drawing.Size(26, 26);
            this.rotater.Name = "rotater";
            this.rotater.TabStop = false;
            // 
            // SecureEraseRescanPrompt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.table);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SecureEraseRescanPrompt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.panel_overlap.ResumeLayout(false);
            this.panel_overlap.PerformLayout();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.flow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rotater)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
