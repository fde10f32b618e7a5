using System;
using System.Windows.Input;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A relation row whose related item is picked by a command (given the row) rather than typed;
    /// the item is shown by <see cref="DisplayMemberPath"/>.
    /// </summary>
    public class DisplayableCommandAttributeDefinition<TRelated> : DbRelationAttributeDefinition<TRelated>
        where TRelated : DbParametricItem
    {
        public DisplayableCommandAttributeDefinition(IRelatedItemDefinition relation, FormattableString labelFormat, FormattableString attributeGroupFormat)
            : base(relation, labelFormat, attributeGroupFormat)
        {
        }

        /// <summary>The title of the picker the command opens.</summary>
        public string Title { get; set; }

        public ICommand Command { get; set; }

        public string DisplayMemberPath { get; set; }
    }
}
