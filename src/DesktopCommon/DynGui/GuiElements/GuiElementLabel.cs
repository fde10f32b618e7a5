using System.Windows;
using System.Windows.Controls;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>The label a field shows left or right of its value (LabelShow); it holds no value.</summary>
    public class GuiElementLabel : GuiElement
    {
        public GuiElementLabel(IFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
            var text = new TextBlock { Text = fieldDefinition.Label, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3, 0, 3, 0) };
            Control = text;
            text.Width = double.NaN;
            text.SetResourceReference(StyleProperty, "FieldLabel");
        }

        public override bool IsEmpty() => true;

        protected override void SetReadOnly(bool value)
        {
        }
    }
}
