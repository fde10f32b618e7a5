using System.Windows;
using System.Windows.Controls;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>A fixed text in the form: shows the field's GUI text and holds no value.</summary>
    public class GuiElementFixedText : GuiElement
    {
        public GuiElementFixedText(IFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
            var text = new TextBlock { Text = fieldDefinition.GuiText, TextWrapping = TextWrapping.Wrap };
            Control = text;
            text.SetResourceReference(StyleProperty, "FixedText");
        }

        public override bool IsResizable => FieldDefinition.Width == 0;

        public override bool IsEmpty() => true;

        protected override void SetReadOnly(bool value)
        {
        }
    }
}
