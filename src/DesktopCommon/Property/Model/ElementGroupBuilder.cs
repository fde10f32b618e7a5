using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infrastructure;
using Infrastructure.DynGUI;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property.Model
{
    /// <summary>
    /// Turns the groups of a properties provider into DynGui element groups a property control
    /// draws: a group per category, an element per row and a field per definition of the row. A
    /// field's id is its definition's id; its control follows the attribute's data type, a
    /// definition with value choices (or options) is shown as a combo box.
    /// </summary>
    public class ElementGroupBuilder : IDynElementGroupBuilder
    {
        private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;

        public ElementGroupBuilder(IAttributeDecimalDigitsProvider decimalDigitsProvider)
        {
            this.decimalDigitsProvider = decimalDigitsProvider;
        }

        public IList<IElementsGroup> GetGroups(IEnumerable<Frontend.Controls.WPF.Property.IDisplayablePropertiesGroup> groups)
        {
            return groups.Select(group => (IElementsGroup) new PropertyElementsGroup(
                    group.Category,
                    group.Rows.Select(row => (IElementDefinition) new PropertyElement(row)).ToList()))
                .ToList();
        }

        private sealed class PropertyElementsGroup : IElementsGroup
        {
            public PropertyElementsGroup(string label, IList<IElementDefinition> elements)
            {
                Label = label;
                GroupElements = elements;
            }

            public string Label { get; }

            public IEnumerable<IElementDefinition> GroupElements { get; }
        }

        /// <summary>A row: one definition is labelled by the row, several side by side each by their own label.</summary>
        private sealed class PropertyElement : IElementDefinition
        {
            public PropertyElement(IReadOnlyList<IDisplayablePropertyDefinition> row)
            {
                Label = row.Count == 1 ? row[0].Label : string.Empty;
                Fields = row.Select(definition => (IFieldDefinition) new PropertyField(definition, row.Count > 1)).ToList();
            }

            public string Label { get; }

            public string HelpText => string.Empty;

            public int OwnerAlignment => 0;

            public IList<IFieldDefinition> Fields { get; }
        }

        private sealed class PropertyField : IComboBoxFieldDefinition
        {
            private readonly IDisplayablePropertyDefinition definition;
            private readonly AttributeDefinition attribute;

            public PropertyField(IDisplayablePropertyDefinition definition, bool showOwnLabel)
            {
                this.definition = definition;
                attribute = (definition as IDisplayableAttributeDefinition)?.Definition;
                LabelShow = showOwnLabel ? Desktop.Common.DynGui.LabelPosition.Left : Desktop.Common.DynGui.LabelPosition.None;
                Type = Options() != null ? FieldDataType.Quantity : TypeOf(attribute?.AttributeType?.DataType);
                // A picture "{digits,decimals}" for numbers, as the numeric field reads it.
                GuiText = Type == FieldDataType.Numeric && attribute != null && attribute.NumberOfDigits > 0
                    ? "{" + attribute.NumberOfDigits + "," + attribute.Precision + "}"
                    : string.Empty;
            }

            public string Id => definition.Id;

            public string Label => definition.Label;

            public int LabelShow { get; }

            public FieldDataType Type { get; }

            /// <summary>4 and up: a choice is drawn as a combo box.</summary>
            public int GuiNumber => Type == FieldDataType.Quantity ? 4 : 0;

            public bool GuiLogic => false;

            public string GuiText { get; }

            /// <summary>Read when drawn, so options refreshed after the groups were built are shown.</summary>
            public object[] DataEnum => Options()?.Cast<object>().ToArray();

            public bool ReadOnly => definition.IsReadOnly;

            public int Width => 0;

            public int Height => 0;

            public int OwnerAlignment => 0;

            public string StringFormat => null;

            public bool ValueIsLazyBound => false;

            public bool HeightIsPercentage => false;

            public string EnabledDisabledById => string.Empty;

            public string DisplayMemberPath => definition.GetType().GetProperty(nameof(DisplayMemberPath))?.GetValue(definition) as string;

            public ValueUpdateBehavior ValueUpdateBehavior => ValueUpdateBehavior.Default;

            private IEnumerable Options()
            {
                if (definition.GetType().GetProperty("Options")?.GetValue(definition) is IEnumerable options)
                    return options;
                return attribute?.ValueChoices != null && attribute.ValueChoices.Count > 0 ? attribute.ValueChoices : null;
            }

            private static FieldDataType TypeOf(AttributeDataType? dataType)
            {
                switch (dataType)
                {
                    case AttributeDataType.Bool:
                        return FieldDataType.Flag;
                    case AttributeDataType.Int:
                    case AttributeDataType.UInt:
                    case AttributeDataType.NUMBER:
                    case AttributeDataType.BIG_NUMBER:
                    case AttributeDataType.Double:
                    case AttributeDataType.Decimal:
                    case AttributeDataType.Length:
                    case AttributeDataType.Area:
                    case AttributeDataType.FILE_SIZE:
                        return FieldDataType.Numeric;
                    case AttributeDataType.DateTime:
                    case AttributeDataType.Created:
                        return FieldDataType.Date;
                    case AttributeDataType.Text:
                        return FieldDataType.MultiLineString;
                    default:
                        return FieldDataType.Text;
                }
            }
        }
    }
}
