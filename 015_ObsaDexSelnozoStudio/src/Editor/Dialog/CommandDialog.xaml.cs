using System;
using System.Windows;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	/// <summary>
	/// The WPF stand-in for a task dialog: a list of command links from a CommandDialogViewModel.
	/// Choosing one closes it with DialogResult true; Cancel or closing gives false.
	/// </summary>
	public partial class CommandDialog : Window
	{
		public CommandDialog()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var oldModel = e.OldValue as CommandDialogViewModel;
			if (oldModel != null)
			{
				oldModel.CommandSelected -= OnCommandSelected;
			}
			var newModel = e.NewValue as CommandDialogViewModel;
			if (newModel != null)
			{
				newModel.CommandSelected += OnCommandSelected;
			}
		}

		private void OnCommandSelected(object sender, EventArgs e)
		{
			DialogResult = true;
		}
	}
}
