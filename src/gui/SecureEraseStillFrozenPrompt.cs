/*
 * Shows a modal dialog that hosts a Prompt control and turns the user's yes or no choice into a
 * DialogResult of OK or Cancel. The constructor must run InitializeComponent first, because that
 * creates the prompt, applies layout from the form's resources and wires its Selection event. Only
 * then are the header, instruction, warning and button texts read from a named string resource.
 */
namespace gui
{
	using controls;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Resources;
	using System.Runtime.ExceptionServices;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	public class SecureEraseStillFrozenPrompt : Form
	{
		public Prompt prompt;
		private Container components = null;

		public SecureEraseStillFrozenPrompt()
		{
			// Stays false if any step throws, so the finally block disposes the half-built form.
			bool completed = false;
			try
			{
				this.InitializeComponent();
				ResourceManager manager = new ResourceManager("gui.PromptSecureEraseStillFrozenText", typeof(SecureEraseStillFrozenPrompt).Assembly);
				this.prompt.HeaderText = manager.GetString("HeaderText");
				this.prompt.InstructionText = manager.GetString("InstructionText");
				this.prompt.NoText = manager.GetString("NoText");
				this.prompt.WarningText = manager.GetString("WarningText");
				this.prompt.YesText = manager.GetString("YesText");
				manager.ReleaseAllResources();
				IDisposable disposable = manager as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				completed = true;
			}
			finally
			{
				if (!completed)
				{
					base.Dispose(true);
				}
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Runs inside try so base.Dispose still happens if disposing components
					// throws.
					this.DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager manager = new ComponentResourceManager(typeof(SecureEraseStillFrozenPrompt));
			this.prompt = new Prompt();
			this.SuspendLayout();
			manager.ApplyResources(this.prompt, "prompt");
			this.prompt.BackColor = Color.White;
			this.prompt.DriveDescription = "";
			this.prompt.DriveImage = null;
			this.prompt.DriveText = "";
			this.prompt.MessageOnly = false;
			this.prompt.Name = "prompt";
			this.prompt.Selection += new Prompt.SelectionHandler(this.prompt_Selection);
			manager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Controls.Add(this.prompt);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "SecureEraseStillFrozenPrompt";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void prompt_Selection([MarshalAs(UnmanagedType.U1)] bool passed)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it and returns this
			// value.
			if (passed)
			{
				base.DialogResult = DialogResult.OK;
			}
			else
			{
				base.DialogResult = DialogResult.Cancel;
			}
		}

		private void DisposeComponents()
		{
			// Components is null unless something assigns it, so the check avoids a null
			// dereference.
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}
	}
}
