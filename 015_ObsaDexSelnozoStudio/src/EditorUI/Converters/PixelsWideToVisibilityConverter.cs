/*
 * Multi-binding converter that chooses TrueValue or FalseValue from two bound numbers. The first
 * is read as pixels per frame and the second as a width. Any unset value gives FalseValue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ObsaDex.SelnozoStudio.EditorUI.Converters
{
    public class PixelsWideToVisibilityConverter : IMultiValueConverter
    {
        public PixelsWideToVisibilityConverter()
        {
            PixelsPerFrameThreshold = 8;
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public Visibility TrueValue { get; set; }
        public Visibility FalseValue { get; set; }
        public double PixelsPerFrameThreshold { get; set; }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values.Any(value => value == DependencyProperty.UnsetValue))
            {
                return FalseValue;
            }

            double PixelsPerFrame;
            double TimelineWidth;

            try
            {
                // A value that can't convert to double, or a list with fewer than two entries,
                // throws here and lands in the catch, which returns FalseValue.
                PixelsPerFrame = System.Convert.ToDouble(values[0]);
                TimelineWidth = System.Convert.ToDouble(values[1]);
            }
            catch
            {
                return FalseValue;
            }


            // The product is compared with a fixed 8. For example, 0.5 times 20 is 10 and gives
            // TrueValue, while 0.5 times 16 is exactly 8 and gives FalseValue, because the test is
            // strictly greater.
            return PixelsPerFrame * TimelineWidth > 8 ? TrueValue : FalseValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[0];
        }

        #endregion
    }
}
