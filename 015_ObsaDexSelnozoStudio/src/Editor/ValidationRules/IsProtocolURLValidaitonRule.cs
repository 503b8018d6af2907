/*
 * Accepts a value only if its text begins with the http or https scheme prefix.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace ObsaDex.SelnozoStudio.Editor.ValidationRules {
	public class IsProtocolURLValidaitonRule : ValidationRule {
		public ErrorMessageContainer ErrorMessage {
			get;
			set;
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
			string valAsString = (value ?? string.Empty).ToString();
			bool res = valAsString.StartsWith("http://") || valAsString.StartsWith("https://");
			if (res) {
				return new ValidationResult(true, null);
			} else {
				return new ValidationResult(false, ErrorMessage.ErrorMessage);
			}
		}
	}
}
