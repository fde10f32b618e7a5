using System;
using System.Globalization;
using System.Windows.Data;

namespace Frontend.WPF.Converters
{
    /// <summary>
    /// For a radio button of one choice (the parameter): checked when the value equals the choice;
    /// checking it gives the choice, unchecking leaves the value alone.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && (Equals(value, parameter) || string.Equals(value.ToString(), parameter?.ToString(), StringComparison.Ordinal));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isChecked && isChecked ? parameter : Binding.DoNothing;
        }
    }
}
