using System.Windows.Input;
using Infrastructure.Property.Model;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// How a custom row is edited: each method writes into the definition it is given and returns
    /// that same instance.
    /// </summary>
    public static class CustomGetSetAttributeDefinitionExtensions
    {
        public static CustomGetSetAttributeDefinition<TDbItem> OverrideCommand<TDbItem>(this CustomGetSetAttributeDefinition<TDbItem> me, ICommand command)
            where TDbItem : DbParametricItem
        {
            me.Command = command;
            return me;
        }

        public static CustomGetSetAttributeDefinition<TDbItem> OverrideControlType<TDbItem>(this CustomGetSetAttributeDefinition<TDbItem> me, ControlType controlType)
            where TDbItem : DbParametricItem
        {
            me.ControlType = controlType;
            return me;
        }

        public static CustomGetSetAttributeDefinition<TDbItem> OverrideDisplayMemberPath<TDbItem>(this CustomGetSetAttributeDefinition<TDbItem> me, string displayMemberPath)
            where TDbItem : DbParametricItem
        {
            me.DisplayMemberPath = displayMemberPath;
            return me;
        }
    }
}
