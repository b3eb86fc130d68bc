using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportWpfKit;

namespace TELTATRO.WpfKit
{
	/// <summary>
	/// A WinForms dialog (wizard page) that shows a WPF element filling it. When that element's
	/// DataContext is an import wizard, the first showing starts its scan, as the WPF window does on Loaded.
	/// </summary>
	public class ElementHostDialog : Dialog
	{
		private bool _started;

		public ElementHostDialog(UIElement child)
		{
			Child = child;
			Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = child });
		}

		public UIElement Child { get; }

		protected override async void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			if (!_started && (Child as FrameworkElement)?.DataContext is ImportWizardViewModel wizard && wizard.Importer != null)
			{
				_started = true;
				await wizard.Importer.InitAsync();
			}
		}
	}
}
