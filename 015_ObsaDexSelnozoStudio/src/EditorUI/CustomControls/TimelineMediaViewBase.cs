using System.Windows.Controls;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
	/// <summary>
	/// Base class to provide sizing to MediaViewModelBase
	/// </summary>
	public class TimelineMediaViewBase : UserControl
	{
		protected MediaViewModelBase MediaVMBase
		{
			get { return DataContext as MediaViewModelBase; }
		}

		protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
		{
			System.Windows.Size baseSize = base.MeasureOverride(constraint);
			//Apparently you can't measure with infinite width (?) when using group media host.
			// When virtualization is enabled child items isn't given infinite size.
			// This causes quizzes to layout with 0 width which would result in all quizzes not rendering
			// so ensure that the constraint isn't infinity before assigning it.
			double newWidth = double.IsPositiveInfinity(constraint.Width) ? baseSize.Width : constraint.Width;
			
			var finalSize = new System.Windows.Size(
				newWidth,
				baseSize.Height);

			if (MediaVMBase != null)
			{
				// The measured height is pushed to the view model on every measure pass, so it
				// follows layout changes.
				MediaVMBase.DesiredHeight = finalSize.Height;
			}
			return finalSize;
		}
	}
}
