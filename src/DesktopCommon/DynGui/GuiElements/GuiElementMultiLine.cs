using System.Windows;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>A multi-line text field: it fills the rest of its row and grows with a percentage height.</summary>
    public abstract class GuiElementMultiLine : GuiElement
    {
        protected GuiElementMultiLine(IFieldDefinition fieldDefinition) : base(fieldDefinition)
        {
        }

        public override bool IsResizable => true;

        protected override double DefaultWidth => 200.0;

        /// <summary>Fixed heights are kept; a percentage height (or none) lets the control stretch down its row.</summary>
        protected void SetCommonProperties(IFieldDefinition fieldDefinition)
        {
            Control.MinHeight = 40;
            if (fieldDefinition.Height > 0 && !fieldDefinition.HeightIsPercentage)
            {
                Control.Height = fieldDefinition.Height;
            }
            else
            {
                Control.Height = double.NaN;
                Control.VerticalAlignment = VerticalAlignment.Stretch;
                VisualElement.VerticalAlignment = VerticalAlignment.Stretch;
            }
        }
    }
}
