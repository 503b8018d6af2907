/*
 * Forces a CheckBox to the ValidCheckedState value whenever HasErrors is set, checking once when
 * the control loads and again each time it loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
	internal class EnforceValidCheckBoxStateBehavior : Behavior<CheckBox>
	{
		public static readonly DependencyProperty HasErrorsProperty =
			DependencyProperty.RegisterAttached("HasErrors", typeof (bool), typeof (EnforceValidCheckBoxStateBehavior),
				new PropertyMetadata(false));

		/// <summary>
		/// The checked state to restore; it defaults to false, so unless bound it resets the box to
		/// unchecked.
		/// </summary>
		public static readonly DependencyProperty ValidCheckedStateProperty =
			DependencyProperty.RegisterAttached("ValidCheckedState", typeof (bool),
				typeof (EnforceValidCheckBoxStateBehavior), new PropertyMetadata(false));

		#region Behavior<CheckBox> Overrides

		protected override void OnAttached()
		{
			AssociatedObject.Loaded += OnLoaded;
			AssociatedObject.LostFocus += OnLostFocus;
			AssociatedObject.LostKeyboardFocus += OnLostFocus;
		}

		#endregion

		public bool HasErrors
		{
			get { return (bool) GetValue(HasErrorsProperty); }
			set { SetValue(HasErrorsProperty, value); }
		}

		public bool ValidCheckedState
		{
			get { return (bool) GetValue(ValidCheckedStateProperty); }
			set { SetValue(ValidCheckedStateProperty, value); }
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool, so an indeterminate null also differs from
			// ValidCheckedState and gets replaced.
			if (HasErrors && (AssociatedObject.IsChecked != ValidCheckedState))
			{
				AssociatedObject.IsChecked = ValidCheckedState;
			}
		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			if (HasErrors)
			{
				// Assigns without comparing first, so the second call from LostKeyboardFocus just
				// writes the same value again.
				AssociatedObject.IsChecked = ValidCheckedState;
			}
		}
	}
}
