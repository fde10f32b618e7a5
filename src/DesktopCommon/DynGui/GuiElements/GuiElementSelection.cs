/*
 * Shared base for selection fields: it is resizable only when the field definition's Width is 0,
 * and its default width is 140.
 */
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements {
    public abstract class GuiElementSelection : GuiElement {
        protected GuiElementSelection(IFieldDefinition fieldDefinition): base(fieldDefinition) {}
        public override bool IsResizable => FieldDefinition.Width == 0;
        protected override double DefaultWidth => 140.0;
    }
}
