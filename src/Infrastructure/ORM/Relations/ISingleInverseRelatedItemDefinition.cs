/*
 * Defines a related item definition. It persists, with a sync and an async form, and checks for
 * modification the value of a wrapped DbParametricItem for another item. It also builds a FROM
 * part with join parameters from aliases, and clones itself under a new parent definition.
 */
using Infrastructure.Data;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.ORM.Relations
{
    public interface ISingleInverseRelatedItemDefinition : IRelatedItemDefinitionBase
    {
        string StringId { get; }

        bool PersistValue(DbParametricItem wrappedItem, DbParametricItem forItem, ISqlExecuter writeExecuter);
        Task<bool> PersistValueAsync(DbParametricItem wrappedItem, DbParametricItem forItem, ISqlExecuter writeExecuter, CancellationToken cancellationToken = default);
        bool IsModified(DbParametricItem wrappedItem);
        bool IsSinglePropertyFor(object staticValue);

        /// <summary>
        /// Returns two results through out parameters, built from the parent and relation aliases:
        /// the FROM clause text and the parameters its joins use.
        /// </summary>
        void GetFromPart(string parentRelatedAlias, string definitionRelationAlias, out string fromPartRes,
            out Dictionary<string, object> joinParams);

        IRelatedItemDefinitionBase CloneWithParent(IRelatedItemDefinitionBase parentRelatedDefinition);
        Attribute.RelatedDbAttributeDefinitionProxy GetAttributeDefinition();
    }
}
