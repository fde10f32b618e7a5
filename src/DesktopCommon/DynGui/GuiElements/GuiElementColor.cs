using System;
using System.Windows;
using System.Windows.Media;
using Frontend.Controls.WPF.ColorPicker;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>A colour field: the value is the colour as text ("#AARRGGBB"), null when none is picked.</summary>
    public class GuiElementColor : GuiElement
    {
        private readonly ColorPicker picker;
        private bool updatingPicker;

        public GuiElementColor(IFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
            picker = new ColorPicker();
            picker.ColorChanged += OnColorChanged;
            Control = picker;
        }

        protected override double DefaultWidth => 60.0;

        protected override void SetReadOnly(bool value)
        {
            picker.IsEnabled = !value;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != ValueProperty) return;
            var text = e.NewValue as string;
            if (string.IsNullOrEmpty(text)) return;
            try
            {
                updatingPicker = true;
                picker.CurrentColor = (Color)ColorConverter.ConvertFromString(text);
            }
            catch (FormatException)
            {
            }
            finally
            {
                updatingPicker = false;
            }
        }

        private void OnColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            if (updatingPicker) return;
            // Written like a control's binding, so it counts as a change.
            SetCurrentValue(ValueProperty, e.NewValue.ToString());
        }
    }
}
