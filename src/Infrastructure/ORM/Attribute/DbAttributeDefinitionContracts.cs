using System.Collections.Generic;
using Infrastructure.Data;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// A database attribute that can be selected under another relation alias than its own.
    /// </summary>
    public interface IContextDbAttributeDefinition
    {
        string GetSelectAttrib(string relationAlias);

        string GetSelectAs(string relationAlias);
    }

    /// <summary>
    /// A database attribute read from another relation, which the query joins in with
    /// <see cref="FromPart"/> (the text after LEFT JOIN).
    /// </summary>
    public interface IDbExternalFromAttributeDefinition
    {
        string FromPart { get; }

        IReadOnlyDictionary<string, object> JoinParameters { get; }
    }

    /// <summary>
    /// A database attribute whose select expression has parameters of its own.
    /// </summary>
    public interface IAttributeWithQueryParams
    {
        IReadOnlyDictionary<string, object> QueryParams { get; }
    }

    /// <summary>
    /// An attribute computed from other database attributes, which are loaded with it.
    /// </summary>
    public interface IHasDependentDbAttributeDefinitions
    {
        IEnumerable<DbAttributeDefinition> DependentDefinitions { get; }
    }

    /// <summary>
    /// An attribute whose value is read through the definition instead of the item's own store.
    /// </summary>
    public interface IGetValueThroughDefinition
    {
        object GetValue(DbParametricItem forItem);

        bool IsLoaded(DbParametricItem forItem);
    }

    /// <summary>
    /// An attribute whose value is written through the definition instead of the item's own store.
    /// </summary>
    public interface ISetValueThroughDefinition
    {
        void SetValue(object value, DbParametricItem forItem);
    }

    /// <summary>
    /// An attribute that the persister does not write as a column: it saves its value itself.
    /// </summary>
    public interface ICustomPersistenceAttributeDefinition
    {
        bool PersistValue(DbParametricItem forItem, object value, ISqlExecuter executer);
    }
}
