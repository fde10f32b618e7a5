/*
 * Provides a single-line text field backed by RichTextBoxControl. It is spell-checked in the
 * two-letter language of the current language culture and bound two-way to Value on every change.
 * The field's StringFormat is passed to the shared converter, so the shown text is formatted.
 * Edits flow back as plain strings, and an empty text becomes null. Focus is requested
 * asynchronously so the caret lands at the end of the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Frontend.Controls.WPF.RichTextControl;
using Infrastructure.DynGUI;
using Languages;
using DynGUI = Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements {
    //Info: Actually, this element is a text element but, inconveniently named RichTextBoxControl
    public class GuiElementText : GuiElement {
        private static readonly GuiElementTextConverter TextConverter = new GuiElementTextConverter();
        private readonly RichTextBoxControl control;

        public GuiElementText(IFieldDefinition fieldDefinition) : base(fieldDefinition) {
            string cultureInfo = Languages.Language.CultureProvider.GetCulture().TwoLetterISOLanguageName;
            Control = control = new RichTextBoxControl {
                Mode = RichTextBoxMode.SingleLine,
                Language = XmlLanguage.GetLanguage(cultureInfo)
            };
            control.SpellCheck.IsEnabled = true;
            Control.Focusable = true;
            Control.SetResourceReference(StyleProperty, "RichTextBoxControl");
            // With StringFormat "N2" and Value 1234.5, the box shows 1,234.50 under an English
            // culture. Without a format, the value is shown unchanged.
            control.SetBinding(RichTextBoxControl.TextProperty, new Binding("Value") {
                Source = this,
                Converter = TextConverter,
                ConverterParameter = fieldDefinition.StringFormat,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
        public override bool IsResizable => FieldDefinition.Width == 0;
        protected override double DefaultWidth => 140.0;

        public override bool Focus() {
            // Focus is deferred at Input priority, and the method returns true at once, before
            // focus has actually moved.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, (System.Action)(() => {
                control.Focus();
                Keyboard.Focus(control);
                control.CaretPosition = control.Document.ContentEnd;
            }));
            return true;
        }       

        protected override void SetReadOnly(bool value) {
            control.IsReadOnly = value;
            control.SetValue(IsTabStopProperty, !value);
        }
    }

}
