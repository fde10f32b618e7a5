/*
 * Renders a selection field as one radio button for each entry of the field's DataEnum. The
 * buttons are stacked vertically unless GuiNumber exceeds 2, in which case they run horizontally.
 * Each button's checked state is bound two-way to the element's Value through
 * EnumToBooleanConverter, with its own item as the parameter. A GroupName shared through the field
 * Id lets WPF keep at most one button checked. When GuiLogic is set, a button is appended that
 * clears the selection.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Frontend.WPF.Converters;
using DynGUI = Infrastructure.DynGUI;
using Languages;

namespace Desktop.Common.DynGui.GuiElements {
    public class GuiElementRadioButtons : GuiElementSelection {
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private Button clearSelection;

        public GuiElementRadioButtons(DynGUI.IFieldDefinition fieldDefinition): base(fieldDefinition) {

            StackPanel radioButtonPanel = new StackPanel();
            if (fieldDefinition.GuiNumber > 2) {
                radioButtonPanel.Orientation = Orientation.Horizontal;
            }

            Control = radioButtonPanel;
            
            // create radio buttons
            foreach (object item in fieldDefinition.DataEnum) {
                RadioButton radioButton = new RadioButton() {
                    GroupName = fieldDefinition.Id,
                    Content = item
                };

                radioButtonPanel.Children.Add(radioButton);
                buttons.Add(radioButton);

                // CheckBox.IsCheckedProperty is the ToggleButton property that RadioButton
                // inherits, so this binds the radio button's own checked state.
                radioButton.SetBinding(CheckBox.IsCheckedProperty, new Binding("Value") {
                    Converter = new EnumToBooleanConverter(),
                    ConverterParameter = item,
                    Mode = BindingMode.TwoWay,
                    Source = this,
                });

            }

            if (fieldDefinition.GuiLogic) {
                // clear selection button
                clearSelection = new Button() {
                    Content = string.IsNullOrEmpty(fieldDefinition.GuiText) ? Languages.Language.GetLang("LANG_REMOVE_SELECTED") : fieldDefinition.GuiText
                };

                clearSelection.SetResourceReference(StyleProperty, "RemoveSelectionButton");
                clearSelection.Click += ClearSelection;
                radioButtonPanel.Children.Add(clearSelection);

            }
        }
        
        protected override void SetReadOnly(bool value) {
            buttons.ForEach(b => { b.IsEnabled = !value; });
            // clearSelection exists only when GuiLogic was set, so it is null otherwise.
            if (clearSelection != null) {
                clearSelection.IsEnabled = !value;
            }
        }

        private void ClearSelection(object sender, RoutedEventArgs args) {
            buttons.ForEach(b => { b.IsChecked = false; });
            Value = null;
        }
    }
}
