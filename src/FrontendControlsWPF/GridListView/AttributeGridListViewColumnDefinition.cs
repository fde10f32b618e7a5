using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// A column that shows an attribute of the row items: id, header, group and help text come
    /// from the attribute definition.
    /// </summary>
    public class AttributeGridListViewColumnDefinition : GridListColumnDefinition
    {
        public AttributeGridListViewColumnDefinition(AttributeDefinition attributeDefinition)
            : base(attributeDefinition.StringId, attributeDefinition.Label)
        {
            AttributeDefinition = attributeDefinition;
            GroupName = attributeDefinition.AttributeGroupFormat?.ToString();
            HelpText = attributeDefinition.HelpTextFormat?.ToString();
        }

        public AttributeDefinition AttributeDefinition { get; }
    }
}
