using System.Windows.Controls;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>
    /// A button field: runs the field's command. In multi-edit mode the button stays off, since the
    /// command works on one item.
    /// </summary>
    public class GuiElementButton : GuiElement
    {
        private readonly Button button;
        private readonly bool isMultiEdit;

        public GuiElementButton(IButtonFieldDefinition fieldDefinition, bool isMultiEdit) : base(fieldDefinition)
        {
            this.isMultiEdit = isMultiEdit;
            var label = string.IsNullOrEmpty(fieldDefinition.ButtonLabel) ? fieldDefinition.GuiText : fieldDefinition.ButtonLabel;
            button = new Button { Content = label, Command = fieldDefinition.Command, IsEnabled = !isMultiEdit };
            Control = button;
        }

        protected override double DefaultWidth => 100.0;

        public override bool IsEmpty() => true;

        protected override void SetReadOnly(bool value)
        {
            button.IsEnabled = !value && !isMultiEdit;
        }
    }
}
