/*
 * Hosts a multi-line rich text box whose text is bound two-way to Value through the shared text
 * converter. Spell checking uses the client's spell-checking language, and the vertical scroll bar
 * appears only when needed. No converter parameter is passed, so Convert returns the value
 * unchanged except that null becomes an empty string. An emptied text is written back as null.
 * Pressing F2 to open a larger popup editor only works after SetupPopOutMode has been called.
 */
using Frontend.Controls.WPF.RichTextControl;
using DynGUI = Infrastructure.DynGUI;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Data;
using Frontend.Infrastructure;
using Desktop.Common.DynGui.GuiElements.Popups;
using Languages;
using System.Windows.Input;

namespace Desktop.Common.DynGui.GuiElements {
    public class GuiElementSimpleMultiLine : GuiElementMultiLine {
        internal static readonly GuiElementTextConverter TextConverter = new GuiElementTextConverter();
        private readonly RichTextBoxControl control;
        private PopUpBackgroundColor backgroundConfiguration;

        public GuiElementSimpleMultiLine(DynGUI.IFieldDefinition fieldDefinition): base(fieldDefinition) {
            string cultureInfo = GaltenixClient.Current.SpellCheckingCulture.TwoLetterISOLanguageName;
            Control = control = new RichTextBoxControl {
                Mode = RichTextBoxMode.SimpleMultiLine,
                Language = XmlLanguage.GetLanguage(cultureInfo)
            };
            control.SpellCheck.IsEnabled = true;
            control.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            SetCommonProperties(fieldDefinition);
            control.SetBinding(RichTextBoxControl.TextProperty, new Binding("Value") {
                Source = this,
                Converter = TextConverter,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }

        /// <summary>
        /// Pop-out is opt-in: this stores the popup background and hooks KeyUp, and the tooltip
        /// tells the user about F2.
        /// </summary>
        internal void SetupPopOutMode(PopUpBackgroundColor configuration = PopUpBackgroundColor.Default) {
            backgroundConfiguration = configuration;
            control.KeyUp += ControlOnKeyUp;
            control.ToolTip = Languages.Language.GetLang("LANG_PRESS_F2_FOR_EXPAND_EDITING");
        }

        protected override void SetReadOnly(bool value) {
            control.IsReadOnly = value;
            control.SetValue(IsTabStopProperty, !value);            
        }

        private void ControlOnKeyUp(object sender, KeyEventArgs e) {
            //this is the reason to have a new class derived from GuiElementMultiLine as we need a flag when to check for F2
            if (e.Key == Key.F2) { 
                // A fresh controller is created for each F2 press and receives the field
                // definition, the stored background and this element.
                RichTextBoxPopupController popupController = new RichTextBoxPopupController();
                popupController.ShowPopup(FieldDefinition,backgroundConfiguration, this);
            }
        }
    }
}
