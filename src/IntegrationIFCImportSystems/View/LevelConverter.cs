/*
 * A WPF multi-value converter that multiplies an integer level by a double width, for one-way
 * bindings only, since converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Integration.IFCImport.Systems.View
{
    public class LevelConverter : DependencyObject, IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any input that is not an int or a double falls back to 1. Level 3 with width 20
            // gives 60, and level 3 with an unset width gives 3.
            int level = 1;
            if (values[0] is int)
            {
                level = (int)values[0];
            }

            double width = 1;
            if (values[1] is double)
            {
                width = (double)values[1];
            }

            return width * level;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter
    }
}
