using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// Lays out the plain import dialogs: a message on top, a body filling the rest, OK and
	/// optionally Cancel at the bottom. Returns the message label.
	/// </summary>
	internal static class DialogLayout
	{
		public static Label Build(Form form, string title, string message, Control body, bool ok, bool cancel)
		{
			form.SuspendLayout();
			form.Text = title;
			form.ClientSize = new Size(560, 380);
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			body.Dock = DockStyle.Fill;
			Label label = new Label { Text = message, Dock = DockStyle.Top, Height = 52, Padding = new Padding(8) };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
			if (cancel)
			{
				Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				buttons.Controls.Add(cancelButton);
				form.CancelButton = cancelButton;
			}
			if (ok)
			{
				Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
				buttons.Controls.Add(okButton);
				form.AcceptButton = okButton;
			}
			// Docking runs from the last added control back, so the body fills what is left.
			form.Controls.Add(body);
			form.Controls.Add(label);
			form.Controls.Add(buttons);
			form.ResumeLayout(false);
			return label;
		}
	}
}
