/*
 * Builds a right-aligned numeric text box for a dynamic form field and binds its text two-way to
 * the element's Value. The digit count and decimal places from NumericElementDefaultRules set the
 * input mask, the maximum length and whether the mask behavior treats input as integer or double.
 * The shared NumericConverter receives the text box itself as its parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Domain.DynGui;
using Frontend.Infrastructure;
using Frontend.WPF.Behaviors;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;

namespace Desktop.Common.DynGui.GuiElements {
    public class GuiElementNumeric : GuiElement {
        private static readonly IValueConverter Converter = new NumericConverter();
        private readonly TextBox control;

        public GuiElementNumeric(IFieldDefinition fieldDefinition) : base(fieldDefinition) {
            control = new TextBox {
                Text = "0",
                TextAlignment = TextAlignment.Right
            };
            
            NumericElementDefaultValues defaults = NumericElementDefaultRules.GetDefaults(fieldDefinition);
            string mask = "0:#,0.";
            TextBoxMaskBehavior.ValueTypes valueType;

            // With zero decimals the mask stays "0:#,0." and input is integer. Otherwise
            // "0".RepeatString(Decimals) is appended after the point and input is double.
            if (defaults.Decimals == 0) {
                valueType = TextBoxMaskBehavior.ValueTypes.Integer;
            } else {
                valueType = TextBoxMaskBehavior.ValueTypes.Double;
                mask += "0".RepeatString(defaults.Decimals);
            }

            TextBoxMaskBehavior.SetMask(control, mask);
            TextBoxMaskBehavior.SetMaximumLength(control, defaults.NumberOfDigits);
            TextBoxMaskBehavior.SetValueType(control, valueType);
            // PropertyChanged pushes every keystroke to Value instead of waiting for focus loss.
            control.SetBinding(TextBox.TextProperty, new Binding("Value") {
                Source = this,
                Converter = Converter,
                ConverterParameter = control,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            Control = control;
            Control.SetResourceReference(StyleProperty, "NumericField");
        }

        public override bool IsResizable => false;
        protected override double DefaultWidth => 60.0;
        
        protected override void SetReadOnly(bool value) {
            control.IsReadOnly = value;
            // A read-only field also leaves the tab order, so keyboard navigation skips it.
            control.SetValue(IsTabStopProperty, !value);
        }
    }
}
