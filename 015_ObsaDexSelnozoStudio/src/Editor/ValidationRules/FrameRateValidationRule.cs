/*
 * Validates an edited value as a whole-number frame rate within inclusive bounds taken from a
 * companion element, and also accepts one localized keyword. The bounds are dependency properties
 * on a FrameworkElement, so they can be set or bound separately from the rule.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.Editor.ValidationRules {
	public class FrameRateDependsContainer : FrameworkElement {
		/// <summary>
		/// Both bounds default to -1, so until they are set, only "-1" passes the numeric check.
		/// </summary>
		public static readonly DependencyProperty FrameRateMinProperty = DependencyProperty.Register("FrameRateMin", typeof(int), 
			typeof(FrameRateDependsContainer), new PropertyMetadata(-1));

		public int FrameRateMin {
			get { return (int)GetValue(FrameRateMinProperty); }
			set { SetValue(FrameRateMinProperty, value); }
		}

		public static readonly DependencyProperty FrameRateMaxProperty = DependencyProperty.Register("FrameRateMax", typeof(int),
			typeof(FrameRateDependsContainer), new PropertyMetadata(-1));

		public int FrameRateMax
		{
			get { return (int)GetValue(FrameRateMaxProperty); }
			set { SetValue(FrameRateMaxProperty, value); }
		}

	}
	public class FrameRateValidationRule : ValidationRule {
		public ErrorMessageContainer ErrorMessage {
			get;
			set;
		}

		public FrameRateDependsContainer DependProps {
			get;
			set;
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
			int result;
			string valAsString = (value ?? string.Empty).ToString();

			bool res = int.TryParse(valAsString, out result);
			// The range is inclusive: with min 1 and max 60, "60" passes, while "61" falls through
			// to the keyword comparison.
			if (res && result >= DependProps.FrameRateMin && result <= DependProps.FrameRateMax) {
				return new ValidationResult(true, null);
			}else{
				if (valAsString == WPFElementsRes.WPFResources.Manager.GetString("IDS_Nuevo_Automatic")) {
					return new ValidationResult(true, null);
				}
				return new ValidationResult(false, ErrorMessage.ErrorMessage);
			}
		}
	}
}
