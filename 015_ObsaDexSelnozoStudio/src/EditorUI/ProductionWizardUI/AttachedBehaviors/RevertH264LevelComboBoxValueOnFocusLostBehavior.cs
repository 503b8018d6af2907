/*
 * Remembers the last encode level chosen while no error was flagged and, when the combo box loses
 * focus with HasErrors set, writes that level's DisplayName back into its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.ExtensionMethods;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
	internal class RevertH264LevelComboBoxValueOnFocusLostBehavior : Behavior<ComboBox>
	{
		public static readonly DependencyProperty HasErrorsProperty =
			DependencyProperty.RegisterAttached("HasErrors", typeof (bool), typeof (RevertH264LevelComboBoxValueOnFocusLostBehavior),
				new PropertyMetadata(false));

		/// <summary>
		/// Null until Loaded; if nothing is selected then, it stays null and no revert happens.
		/// </summary>
		private EncodeLevelItem ValidEncodeLevel { get; set; }

		public bool HasErrors
		{
			get { return (bool) GetValue(HasErrorsProperty); }
			set { SetValue(HasErrorsProperty, value); }
		}

		#region Behavior<ComboBox> Overrides

		protected override void OnAttached()
		{
			AssociatedObject.Loaded += OnLoaded;
			AssociatedObject.LostFocus += OnLostFocus;
			AssociatedObject.LostKeyboardFocus += OnLostFocus;
			AssociatedObject.SelectionChanged += OnSelectionChanged;
		}

		#endregion

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			ValidEncodeLevel = (EncodeLevelItem)AssociatedObject.SelectedItem;
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Picks made while HasErrors is true are not stored, so only error-free selections
			// become the restore point.
			if (!HasErrors && e.AddedItems.Count > 0)
			{
				ValidEncodeLevel = (EncodeLevelItem)e.AddedItems[0];
			}
		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			// While the PART_Popup drop-down is open, focus loss is ignored so the text is not
			// reset while the user is still choosing.
			var popup = AssociatedObject.FindChildInVisualTree<Popup>(child => (child as Popup).Name == "PART_Popup");
			if (popup != null && popup.IsOpen)
			{
				return;
			}
			if (HasErrors && ValidEncodeLevel != null)
			{
				AssociatedObject.Text = ValidEncodeLevel.DisplayName;
			}
		}
	}
}
