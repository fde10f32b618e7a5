using System.Windows.Controls;
using System.Windows.Data;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>A yes/no field: a check box bound to the value (null shows unticked).</summary>
    public class GuiElementLogic : GuiElement
    {
        private readonly CheckBox checkBox;

        public GuiElementLogic(IFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
            checkBox = new CheckBox { IsThreeState = false, Content = fieldDefinition.GuiText };
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(Value))
            {
                Source = this,
                Converter = new LogicConverter(),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            Control = checkBox;
            checkBox.Width = double.NaN;
        }

        protected override double DefaultWidth => double.NaN;

        protected override void SetReadOnly(bool value)
        {
            checkBox.IsEnabled = !value;
        }

        private sealed class LogicConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value is bool b && b;
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value is bool b && b;
            }
        }
    }
}
