/*
 * Accepts text that int.TryParse reads as a 32-bit integer and returns the container's message
 * otherwise.
 */
using System.Globalization;
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.Editor.ValidationRules {
	public class IsIntValidationRule : ValidationRule {
		public ErrorMessageContainer ErrorMessage {
			get;
			set;
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
			int result;
			string valAsString = (value ?? string.Empty).ToString();

			// Surrounding whitespace and a leading sign are allowed, so " -5 " passes, while "3.0"
			// and out-of-range values fail.
			bool res = int.TryParse(valAsString, out result); 
			if (res) {
				return new ValidationResult(true, null);
			}else{
				return new ValidationResult(false, ErrorMessage.ErrorMessage);
			};
		}
	}
}
