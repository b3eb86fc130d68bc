using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using TELTATRO.AppKit;

namespace TELTATRO.WpfKit
{
	/// <summary>
	/// A button that raises an AppKit command (CommandType, e.g. {x:Type kit:FinishCommand}) through the
	/// responder chain. It is enabled as the update pass says; without Content it shows the command's MenuTitle.
	/// </summary>
	public class CommandButton : Button
	{
		private readonly EventHandler _requery;
		private Command _command;

		public CommandButton()
		{
			_requery = (s, e) => Refresh();
			Loaded += (s, e) =>
			{
				if (Content == null)
				{
					Content = AppCommand.MenuTitle;
				}
				CommandManager.RequerySuggested += _requery;
				Refresh();
			};
			Unloaded += (s, e) => CommandManager.RequerySuggested -= _requery;
			DataContextChanged += (s, e) =>
			{
				if (e.OldValue is INotifyPropertyChanged oldSource)
				{
					oldSource.PropertyChanged -= DataContext_PropertyChanged;
				}
				if (e.NewValue is INotifyPropertyChanged newSource)
				{
					newSource.PropertyChanged += DataContext_PropertyChanged;
				}
			};
		}

		public Type CommandType { get; set; }

		private Command AppCommand => _command ?? (_command = (Command)Activator.CreateInstance(CommandType));

		/// <summary>Asks the responder chain whether the command is available.</summary>
		public void Refresh()
		{
			var cc = new CommandContext(AppCommand, true);
			IsEnabled = WpfCommandRouter.Update(this, cc) && cc.Enabled;
		}

		protected override async void OnClick()
		{
			base.OnClick();
			await WpfCommandRouter.ExecuteAsync(this, new CommandContext(AppCommand, false));
			Refresh();
		}

		private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(Refresh));
		}
	}
}
