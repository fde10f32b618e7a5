using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>
    /// Between a numeric field's value and its text box: the number is shown in the box's mask
    /// format (the TextBoxMaskBehavior mask, e.g. "0:#,0.00"); text that does not parse gives null.
    /// </summary>
    public class NumericConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (value is string s && s.Length == 0))
                return string.Empty;

            double number;
            try
            {
                number = System.Convert.ToDouble(value, culture);
            }
            catch (FormatException)
            {
                return value.ToString();
            }

            var mask = parameter is TextBox box ? Frontend.WPF.Behaviors.TextBoxMaskBehavior.GetMask(box) : null;
            return string.IsNullOrEmpty(mask) ? number.ToString(culture) : string.Format(culture, "{" + mask + "}", number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return null;
            if (!double.TryParse(text, NumberStyles.Number, culture, out var number))
                return null;
            var isInteger = parameter is TextBox box && Frontend.WPF.Behaviors.TextBoxMaskBehavior.GetValueType(box) == Frontend.WPF.Behaviors.TextBoxMaskBehavior.ValueTypes.Integer;
            return isInteger ? (object)(int)Math.Round(number) : number;
        }
    }
}
