/*
 * Restores a TextBox and its linked values to their last valid state when focus leaves while this
 * box or any linked entry reports an error. The restore point starts from InitialValidValue and
 * each entry's InitialValidLinkedValue on Initialized, is refreshed on GotFocus when no error is
 * flagged, and is replaced whenever InitialValidValue changes. Writes during a restore are
 * bracketed by SuppressLinkedCalculation, and LostFocusCommand runs afterwards.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
	internal class RevertTextBoxLinkedValuesOnFocusLostBehavior : Behavior<TextBox>
	{
		/// <summary>
		/// The default metadata instance would be shared by every behavior, so the constructor
		/// gives each one its own collection.
		/// </summary>
		public static readonly DependencyProperty LinkedControlsProperty =
			DependencyProperty.Register("LinkedControls", typeof (LinkedTextBoxInfoCollection), typeof (RevertTextBoxLinkedValuesOnFocusLostBehavior),
				new PropertyMetadata(new LinkedTextBoxInfoCollection()));

		public static readonly DependencyProperty HasErrorsProperty =
			DependencyProperty.Register("HasErrors", typeof(bool), typeof(RevertTextBoxLinkedValuesOnFocusLostBehavior),
				new PropertyMetadata(false));

		public static readonly DependencyProperty InitialValidValueProperty =
			DependencyProperty.Register("InitialValidValue", typeof(string), typeof(RevertTextBoxLinkedValuesOnFocusLostBehavior),
				new PropertyMetadata(string.Empty, OnInitalValidValueChanged));

		/// <summary>
		/// True only while OnLostFocus writes the restored values back.
		/// </summary>
		public static readonly DependencyProperty SuppressLinkedCalculationProperty =
			DependencyProperty.Register("SuppressLinkedCalculation", typeof(bool), typeof(RevertTextBoxLinkedValuesOnFocusLostBehavior),
				new PropertyMetadata(false));

		public static readonly DependencyProperty LostFocusCommandProperty =
			DependencyProperty.RegisterAttached("LostFocusCommand", typeof(ICommand), typeof(RevertTextBoxLinkedValuesOnFocusLostBehavior),
				new PropertyMetadata((PropertyChangedCallback)null));

		public RevertTextBoxLinkedValuesOnFocusLostBehavior()
		{
			LinkedControls = new LinkedTextBoxInfoCollection();
		}

		protected override void OnAttached()
		{
			AssociatedObject.Initialized += OnInitialized;
			AssociatedObject.GotFocus += OnGotFocus;
			AssociatedObject.LostFocus += OnLostFocus;
			AssociatedObject.LostKeyboardFocus += OnLostFocus;
		}

		public LinkedTextBoxInfoCollection LinkedControls
		{
			get { return (LinkedTextBoxInfoCollection)GetValue(LinkedControlsProperty); }
			set { SetValue(LinkedControlsProperty, value); }
		}

		private string ValidText { get; set; }

		public bool HasErrors
		{
			get { return (bool)GetValue(HasErrorsProperty); }
			set { SetValue(HasErrorsProperty, value); }
		}

		public string InitialValidValue
		{
			get { return (string)GetValue(InitialValidValueProperty); }
			set { SetValue(InitialValidValueProperty, value); }
		}

		public bool SuppressLinkedCalculation
		{
			get { return (bool)GetValue(SuppressLinkedCalculationProperty); }
			set { SetValue(SuppressLinkedCalculationProperty, value); }
		}

		public ICommand LostFocusCommand
		{
			get { return (ICommand)GetValue(LostFocusCommandProperty); }
			set { SetValue(LostFocusCommandProperty, value); }
		}

		#region Event Handlers

		private void OnInitialized(object sender, System.EventArgs e)
		{
			ValidText = InitialValidValue;
			foreach (var control in LinkedControls)
			{
				control.LinkedValidText = control.InitialValidLinkedValue;
			}
		}

		/// <summary>
		/// The snapshot is taken on entry, not per keystroke: for example, text 10 entered with no
		/// error becomes the restore point, and if the user types abc and HasErrors turns true,
		/// leaving puts 10 back. If HasErrors is already true on entry, the older snapshot is kept.
		/// </summary>
		private void OnGotFocus(object sender, RoutedEventArgs e)
		{
			if (!HasErrors)
			{
				ValidText = AssociatedObject.Text;
				foreach (var control in LinkedControls)
				{
					control.LinkedValidText = control.LinkedValue;
				}
			}
		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			// With no linked entries Any returns false, so only this box's HasErrors decides.
			var linkedControlHasError = LinkedControls.Any(control => control.LinkedHasErrors);
			if (HasErrors || linkedControlHasError)
			{
				SuppressLinkedCalculation = true;
				AssociatedObject.Text = ValidText;
				foreach (var control in LinkedControls)
				{
					control.LinkedValue = control.LinkedValidText;
				}
				SuppressLinkedCalculation = false;

				// The command runs only after a revert, never when focus leaves without errors.
				if (LostFocusCommand != null && LostFocusCommand.CanExecute(null))
				{
					LostFocusCommand.Execute(null);
				}
			}
		}

		#endregion

		#region Change Callbacks

		/// <summary>
		/// A new InitialValidValue replaces the restore point at once, discarding any snapshot
		/// taken on focus.
		/// </summary>
		private static void OnInitalValidValueChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var binding = (RevertTextBoxLinkedValuesOnFocusLostBehavior)sender;
			binding.ValidText = binding.InitialValidValue;
		}

		#endregion
	}
}
