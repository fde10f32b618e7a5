using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// Makes the rows of <typeparamref name="T"/> a properties provider adds besides the mapper's
    /// own attributes.
    /// </summary>
    public class DisplayablePropertyBuilder<T> where T : DbParametricItem
    {
        /// <summary>
        /// The relation as a row whose value is picked by <paramref name="command"/> (titled
        /// <paramref name="title"/>) and shown by <paramref name="displayMember"/>.
        /// </summary>
        public DisplayableCommandAttributeDefinition<TRelated> GetCommandAttribute<TRelated>(
            Expression<Func<T, TRelated>> relation,
            IItemPropertyMapper<T> mapper,
            string label,
            string title,
            ICommand command,
            Expression<Func<TRelated, string>> displayMember)
            where TRelated : DbParametricItem
        {
            var relationAttribute = mapper.GetProperty(relation);
            return new DisplayableCommandAttributeDefinition<TRelated>(mapper.DbMapper.GetRelation(relation), $"{label}", relationAttribute.AttributeGroupFormat)
            {
                IsReadOnly = relationAttribute.IsReadOnly,
                Title = title,
                Command = command,
                DisplayMemberPath = ((MemberExpression) displayMember.Body).Member.Name
            };
        }
    }
}
