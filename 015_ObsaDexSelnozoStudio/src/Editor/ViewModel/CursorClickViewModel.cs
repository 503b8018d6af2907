/*
 * Holds a mouse click's type and time as bindable properties for the view.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;


namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public class CursorClickViewModel : ViewModelBase
	{
		private ClickType _clickType;
		private double _clickTime;

		public ClickType ClickType
		{
			get { return _clickType; }
			// IsLeftClick is computed from ClickType, so its change notification is raised here as
			// well.
			set { _clickType = value; OnPropertyChanged("ClickType"); OnPropertyChanged("IsLeftClick"); }
		}
		public bool IsLeftClick
		{
			get { return ClickType == ClickType.LBUTTONDOWN; }
		}

		public double ClickTime
		{
			get { return _clickTime; }
			set { _clickTime = value; OnPropertyChanged("ClickTime"); }
		}
	}
}
