/*
 * Accepts an integer percentage, with or without percent signs, and returns the container's
 * message otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.Editor.ValidationRules {
	public class IsIntPercentValidaitonRule : ValidationRule{
		public ErrorMessageContainer ErrorMessage {
			get;
			set;
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
			int result;
			string valAsString = (value ?? string.Empty).ToString();
			// Every '%' is removed, not only a trailing one, so "5%0" becomes "50" and passes; no
			// range is checked, so "250%" passes too.
			valAsString = valAsString.Replace("%", "");

			bool res = int.TryParse(valAsString, out result);
			if (res) {
				return new ValidationResult(true, null);
			}else{
				return new ValidationResult(false, ErrorMessage.ErrorMessage);
			}
		}
	}
}
