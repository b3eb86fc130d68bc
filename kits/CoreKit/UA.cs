using System;
using System.Windows.Forms;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// User messages: a message box when the program runs with an application, else standard error.
	/// Format sets the pending message that ReportException() and ConfirmOK() show.
	/// </summary>
	public static class UA
	{
		private static readonly object sLock = new object();
		private static string sPending = "";

		public static void Format(string format, params object[] args)
		{
			lock (sLock)
			{
				sPending = (args == null || args.Length == 0) ? format : string.Format(format, args);
			}
		}

		/// <summary>Shows the pending message as an error.</summary>
		public static void ReportException()
		{
			Show(TakePending(), MessageBoxIcon.Error);
		}

		/// <summary>Shows the message as an error; callable from any thread.</summary>
		public static void ReportException(string message)
		{
			Show(message, MessageBoxIcon.Error);
		}

		/// <summary>Shows the pending message with an OK button.</summary>
		public static DialogResult ConfirmOK()
		{
			return Show(TakePending(), MessageBoxIcon.Information);
		}

		private static string TakePending()
		{
			lock (sLock)
			{
				string text = sPending;
				sPending = "";
				return text;
			}
		}

		private static DialogResult Show(string text, MessageBoxIcon icon)
		{
			if (TELTATRO.AppKit.Application.Shared == null)
			{
				lock (sLock)
				{
					Console.Error.WriteLine(text);
				}
				return DialogResult.OK;
			}
			// A worker thread shows the box on the thread of the program's first window.
			FormCollection forms = System.Windows.Forms.Application.OpenForms;
			Form owner = (forms.Count > 0) ? forms[0] : null;
			Func<DialogResult> show = () => MessageBox.Show(owner, text, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, icon);
			return (owner != null && owner.InvokeRequired) ? (DialogResult)owner.Invoke(show) : show();
		}
	}
}
