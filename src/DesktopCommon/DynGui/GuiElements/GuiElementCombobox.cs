using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>A choice from the field's data enum shown as a combo box; the value is the chosen entry.</summary>
    public class GuiElementCombobox : GuiElementSelection
    {
        private readonly ComboBox comboBox;

        public GuiElementCombobox(IComboBoxFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
            comboBox = new ComboBox
            {
                ItemsSource = fieldDefinition.DataEnum,
                DisplayMemberPath = fieldDefinition.DisplayMemberPath
            };
            comboBox.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(Value))
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            Control = comboBox;
        }

        protected override void SetReadOnly(bool value)
        {
            comboBox.IsEnabled = !value;
        }
    }
}
