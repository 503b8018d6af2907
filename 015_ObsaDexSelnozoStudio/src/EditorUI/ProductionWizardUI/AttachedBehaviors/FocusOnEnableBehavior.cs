/*
 * Moves focus to the attached element each time its IsEnabled turns true; turning false does
 * nothing.
 */
using System.Windows;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
	internal class FocusOnEnableBehavior : Behavior<FrameworkElement>
	{
		protected override void OnAttached()
		{
			AssociatedObject.IsEnabledChanged += OnEnableChanged;
		}

		private void OnEnableChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Focus returns false without effect if the element cannot take focus.
			if (((bool) e.NewValue))
			{
				// Give focus to control when it is enabled
				AssociatedObject.Focus();
			}
		}
	}
}
