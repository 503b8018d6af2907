using System.Windows;

namespace ObsaDex.SelnozoStudio.Editor.ValidationRules {
	/// <summary>
	/// Holds a validation rule's error text as a dependency property, so markup can bind it; a
	/// ValidationRule itself is no DependencyObject.
	/// </summary>
	public class ErrorMessageContainer : DependencyObject {
		public static readonly DependencyProperty ErrorMessageProperty =
			DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ErrorMessageContainer), new PropertyMetadata(null));

		public string ErrorMessage {
			get { return (string)GetValue(ErrorMessageProperty); }
			set { SetValue(ErrorMessageProperty, value); }
		}
	}
}
