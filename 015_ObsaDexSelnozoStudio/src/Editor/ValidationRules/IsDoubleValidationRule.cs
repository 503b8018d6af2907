/*
 * Accepts any text that parses as a double; null is treated as empty and is therefore rejected.
 */
using System.Globalization;
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.Editor.ValidationRules {
	public class IsDoubleValidationRule : ValidationRule{
		public string NotDoubleErrorMessage { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
			double result;
			string valAsString = (value ?? string.Empty).ToString();
			
			// Parsing uses the current culture rather than the cultureInfo argument, so the
			// accepted decimal separator follows the thread settings.
			bool res = double.TryParse(valAsString, out result);
			if (res) {
				return new ValidationResult(true, null);
			}else{
				return new ValidationResult(false, NotDoubleErrorMessage);
			}
		}
	}
}
