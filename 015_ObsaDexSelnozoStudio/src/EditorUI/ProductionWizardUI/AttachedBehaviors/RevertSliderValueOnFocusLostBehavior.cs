/*
 * Keeps the last slider value seen while HasErrors was false and snaps back to it when the slider
 * loses focus or mouse capture with errors flagged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
	internal class RevertSliderValueOnFocusLostBehavior : Behavior<Slider>
	{
		public static readonly DependencyProperty HasErrorsProperty =
			DependencyProperty.RegisterAttached("HasErrors", typeof (bool), typeof (RevertSliderValueOnFocusLostBehavior),
				new PropertyMetadata(false));

		/// <summary>
		/// Zero until Loaded copies the slider's starting value.
		/// </summary>
		private double ValidValue { get; set; }

		public bool HasErrors
		{
			get { return (bool) GetValue(HasErrorsProperty); }
			set { SetValue(HasErrorsProperty, value); }
		}

		#region Behavior<Slider> Overrides

		protected override void OnAttached()
		{
			AssociatedObject.Loaded += OnLoaded;
			// A revert also happens when a mouse capture, such as a thumb drag, ends.
			AssociatedObject.LostMouseCapture +=AssociatedObject_LostMouseCapture;
			AssociatedObject.LostFocus += OnLostFocus;
			AssociatedObject.LostKeyboardFocus += OnLostFocus;
			AssociatedObject.ValueChanged += OnValueChanged;
		}
		#endregion

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			ValidValue = AssociatedObject.Value;
		}

		private void OnValueChanged(object sender, RoutedEventArgs e)
		{
			if (!HasErrors)
			{
				ValidValue = AssociatedObject.Value;
			}

		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			if (HasErrors)
			{
				// This assignment raises ValueChanged, but HasErrors is still true there, so
				// ValidValue keeps the restored number.
				AssociatedObject.Value = ValidValue;
			}
		}

		private void AssociatedObject_LostMouseCapture(object sender, MouseEventArgs e)
		{
			if( HasErrors )
			{
				AssociatedObject.Value = ValidValue;
			}
		}
	}
}
