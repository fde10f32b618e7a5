using System;
using System.Windows.Controls;
using System.Windows.Data;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>A date field: a date picker bound to the value (a DateTime, null when empty).</summary>
    public class GuiElementDate : GuiElement
    {
        private readonly DatePicker picker;

        public GuiElementDate(IFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
            picker = new DatePicker();
            picker.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(Value))
            {
                Source = this,
                Converter = new DateConverter(),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            Control = picker;
        }

        protected override double DefaultWidth => 120.0;

        protected override void SetReadOnly(bool value)
        {
            picker.IsEnabled = !value;
        }

        private sealed class DateConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                switch (value)
                {
                    case DateTime date:
                        return date;
                    case string text when DateTime.TryParse(text, culture, System.Globalization.DateTimeStyles.None, out var parsed):
                        return parsed;
                    default:
                        return null;
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value as DateTime?;
            }
        }
    }
}
