using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.XmlFormatUserInterfaceKit
{
	/// <summary>
	/// Edits a cross-reference format string such as "(continued in {title})"; Cancel keeps the old value.
	/// </summary>
	public class EditFormatDialog : Dialog
	{
		private readonly TextBox mFormat = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
		private string mXmlFormat;

		public EditFormatDialog()
		{
			Text = "Edit Format";
			MinimizeBox = false;
			ClientSize = new Size(420, 200);
			Label hint = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 36, Text = "Format text. {title} stands for the title of the linked topic." };
			Button ok = new Button { Text = "OK" };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { cancel, ok });
			Controls.Add(mFormat);
			Controls.Add(hint);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			Padding = new Padding(8);
		}

		/// <summary>The format; after Run it holds the edited text only when the user pressed OK.</summary>
		public string XmlFormat
		{
			get { return mXmlFormat; }
			set
			{
				mXmlFormat = value;
				mFormat.Text = value ?? "";
			}
		}

		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidateInput(e);
			mXmlFormat = mFormat.Text;
		}
	}
}
