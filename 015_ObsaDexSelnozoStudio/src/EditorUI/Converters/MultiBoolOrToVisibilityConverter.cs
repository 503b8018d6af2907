/*
 * Multi-binding converter that returns TrueValue (Visible by default) when any bound value
 * converts to true, and FalseValue (Collapsed by default) otherwise. Each value goes through
 * Convert.ToBoolean, with unset values counted as false. An empty value array gives FalseValue,
 * and ConvertBack returns an empty array.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ObsaDex.SelnozoStudio.EditorUI.Converters
{
    public class MultiBoolOrToVisibilityConverter : IMultiValueConverter
    {
        public MultiBoolOrToVisibilityConverter()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public Visibility TrueValue { get; set; }
        public Visibility FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool b = false;
            foreach(object value in values)
            {
                bool next = value != DependencyProperty.UnsetValue ? System.Convert.ToBoolean(value) : false;
                b |= next;
            }
            return b ? TrueValue : FalseValue;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[0];
        }
    }
}
