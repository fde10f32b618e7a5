/*
 * Converts field values to display text and back for the text-based elements.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DynGUI = Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements {
    public class GuiElementTextConverter : IValueConverter {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null)
                return string.Empty;

            string stringFormat = parameter as string;

            if (string.IsNullOrEmpty(stringFormat))
                return value;
            
            // A format such as "N2" becomes the composite "{0:N2}", which is formatted with the
            // current culture and not with the culture argument.
            return string.Format("{0:" + stringFormat + "}", value);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string convertedValue = value as string;
            // Only an empty string becomes null; any other value, including non-strings, passes
            // through unchanged.
            if(convertedValue != null && string.IsNullOrEmpty(convertedValue))
                return null;

            return value;
        }
    }
}
