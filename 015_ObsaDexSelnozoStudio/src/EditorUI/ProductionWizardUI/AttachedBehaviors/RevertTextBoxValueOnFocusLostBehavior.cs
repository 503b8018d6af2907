/*
 * Tracks the TextBox's text while HasErrors is false and, when focus leaves with HasErrors set,
 * puts back the last text recorded without errors.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
	internal class RevertTextBoxValueOnFocusLostBehavior : Behavior<TextBox>
	{
		public static readonly DependencyProperty HasErrorsProperty =
			DependencyProperty.RegisterAttached("HasErrors", typeof (bool), typeof (RevertTextBoxValueOnFocusLostBehavior),
				new PropertyMetadata(false));

		private string ValidText { get; set; }

		public bool HasErrors
		{
			get { return (bool) GetValue(HasErrorsProperty); }
			set { SetValue(HasErrorsProperty, value); }
		}

		#region Behavior<TextBox> Overrides

		protected override void OnAttached()
		{
			AssociatedObject.Loaded += OnLoaded;
			AssociatedObject.LostFocus += OnLostFocus;
			AssociatedObject.LostKeyboardFocus += OnLostFocus;
			AssociatedObject.TextChanged += OnTextChanged;
		}

		#endregion

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			ValidText = AssociatedObject.Text;
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (!HasErrors)
			{
				// Every edit updates the restore point while valid; once HasErrors is true it
				// stays frozen.
				ValidText = AssociatedObject.Text;
			}

		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			if (HasErrors)
			{
				// Setting Text raises TextChanged, but HasErrors is still true there, so ValidText
				// is not overwritten.
				AssociatedObject.Text = ValidText;
			}
		}
	}
}
