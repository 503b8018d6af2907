/*
 * A two-way binding converter that passes values to the view unchanged and turns percentage text
 * typed back into a fraction.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ObsaDex.SelnozoStudio.EditorUI.Converters
{
    public class DoubleToPercentageBackConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (string)value;
            text = text.Replace("%", "");
            double result;
            double.TryParse(text, out result);
            // For example, "45%" becomes 45 and returns 0.45; text that does not parse leaves
            // result at 0, so 0 is returned.
            return result / 100;
        }
    }
}
