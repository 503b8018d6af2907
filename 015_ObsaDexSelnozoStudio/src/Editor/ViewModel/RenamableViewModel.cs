/*
 * Base for view models that can be renamed in place. Subclasses supply the rename check, the
 * rename itself and the text-edit hooks, while the base turns the IsRenaming flag into matching
 * start or end edit calls and exposes two lazily built commands, each gated by CanRename.
 */
using ObsaDex.SelnozoStudio.Editor.Command;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public abstract class RenamableViewModel : ViewModelBase
	{
		private bool _isRenaming;

		private System.Windows.Input.ICommand _renameCommand;

		private System.Windows.Input.ICommand _startRenamingCommand;

		public abstract void RequestRename(string newName);

		public abstract bool CanRename();

		public abstract void StartTextEdit();

		public abstract void EndTextEdit();

		public bool IsRenaming
		{
			get
			{
				return _isRenaming;
			}
			set
			{
				// Returning on an unchanged value keeps the edit hooks and the change notice from
				// firing twice.
				if (_isRenaming == value)
				{
					return;
				}

				_isRenaming = value;

				// Both hooks run before listeners are notified of the change.
				if (IsRenaming)
				{
					StartTextEdit();
				}
				else
				{
					EndTextEdit();
				}

				OnPropertyChanged("IsRenaming");
			}
		}

		public void StartRenaming()
		{
			if (CanRename())
			{
				IsRenaming = true;
			}
		}

		public System.Windows.Input.ICommand RenameCommand
      {
			get
			{
				// Built once on first access; the string parameter goes to RequestRename, and
				// CanExecute ignores it.
				return _renameCommand ?? (_renameCommand = new RelayCommand<string>(RequestRename,
				                                                                    x => CanRename()));
			}
		}

		public System.Windows.Input.ICommand StartRenamingCommand
		{
			get
			{
				return _startRenamingCommand ?? (_startRenamingCommand =
				                                 new RelayCommand(StartRenaming,
				                                                  () => ( CanRename())));
			}
		}
	}
}
