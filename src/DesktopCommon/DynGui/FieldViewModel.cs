/*
 * Groups a field definition with its data element, label elements and mark text blocks.
 * GuiElements combines the data element and the labels into one new list on each read.
 */
namespace Desktop.Common.DynGui
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Linq;

    using Common;

    using Infrastructure.DynGUI;
    using Desktop.Common.DynGui.GuiElements;

    using Domain.DynGui;

    public class FieldViewModel
    {
        public FieldViewModel()
        {
            LableElements = new List<GuiElement>();
            MarkElements = new List<TextBlock>();
        }

        public IFieldDefinition Definition { get; internal set; }

        public List<GuiElement> GuiElements
        {
            get
            {
                // DataElement always comes first, even when it is null. MarkElements are not part
                // of this list.
                var result = new List<GuiElement> { DataElement };

                if (LableElements.Any())
                {
                    result.AddRange(LableElements);
                }

                return result;
            }
        }

        public GuiElement DataElement { get; set; }

        public List<GuiElement> LableElements { get; private set; }

        public List<TextBlock> MarkElements { get; private set; }
    }
}
