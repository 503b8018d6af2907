/*
 * Shows an integer frame rate as text, using a localized resource string in place of 0, and parses
 * text back into an int, mapping that same string back to 0.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class FrameRateToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                if ((int)value == 0)
                {
                    return WPFElementsRes.WPFResources.Manager.GetString("IDS_Nuevo_Automatic");
                }
                return value.ToString();
            }

            // Non-int values are returned unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (value ?? string.Empty).ToString();
            int result;
            // Text that does not parse leaves result at 0. For example, "30" gives 30, and the
            // localized automatic string gives 0 through the check below.
            int.TryParse(text, out result);
            if (text == WPFElementsRes.WPFResources.Manager.GetString("IDS_Nuevo_Automatic"))
            {
                result = 0;
            }

            return result;
        }
    }
}
