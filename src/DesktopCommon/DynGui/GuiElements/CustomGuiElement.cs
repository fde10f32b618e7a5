/*
 * Wraps the user control of a CustomPropertyElement as a non-resizable GUI element bound to the
 * element's first field, and treats read-only as disabling that control.
 */
using Desktop.Common.Property.Model;
using Frontend.WPF.Services;
using System.Linq;

namespace Desktop.Common.DynGui.GuiElements
{
    public class CustomGuiElement : GuiElement
    {
        /// <summary>
        /// Fields.First() throws if the element has no fields.
        /// </summary>
        public CustomGuiElement(CustomPropertyElement customPropertyElement) : base(customPropertyElement.Fields.First())
        {
            var height = customPropertyElement.UserControl.Height;
            var width = customPropertyElement.UserControl.Width;
            // A width of zero, a negative width or NaN (WPF's unset width) fails the > 0 test and
            // falls back to 20.
            DefaultWidth = customPropertyElement.UserControl.Width > 0 ? customPropertyElement.UserControl.Width : 20;
            IsResizable = false;
            Control = customPropertyElement.UserControl;
            Control.Height = height;
            Control.Width = width;
        }

        public override bool IsResizable { get; }
        protected override double DefaultWidth { get; }
        protected override void SetReadOnly(bool value)
        {
            // The control is disabled when read-only and enabled otherwise.
            Control.IsEnabled = !value;
        }
    }
}
