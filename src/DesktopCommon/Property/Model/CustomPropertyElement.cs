using System.Collections.Generic;
using System.Windows.Controls;
using Infrastructure.DynGUI;

namespace Desktop.Common.Property.Model
{
    /// <summary>
    /// A DynGui element that shows a user control of its own (after its fields) instead of only
    /// generated field controls.
    /// </summary>
    public class CustomPropertyElement : IElementDefinition
    {
        public CustomPropertyElement(string label, UserControl userControl, IList<IFieldDefinition> fields)
        {
            Label = label;
            UserControl = userControl;
            Fields = fields;
        }

        public string Label { get; }

        public string HelpText { get; set; }

        public int OwnerAlignment { get; set; }

        public IList<IFieldDefinition> Fields { get; }

        public UserControl UserControl { get; }
    }
}
