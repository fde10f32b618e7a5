/*
 * Value converter turning true into a red brush and false into a transparent one, for one-way
 * bindings only. A null or non-bool value throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Torvoza.Galtenix.View
{
    public class TrueToRedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Brushes.Red : Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
