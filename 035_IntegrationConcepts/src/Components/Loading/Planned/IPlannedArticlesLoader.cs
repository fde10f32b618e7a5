using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.ORM.DbConnection;
using Infrastructure.ORM.DbConnection.DataRows.DataRowSchema;
using Infrastructure.ORM.DbConnection.Definition;
using Infrastructure.ORM.Queries;
using Infrastructure.ORM.Syntax;
using Infrastructure.ORM.Syntax.DbExpression.RelationalAlgebra;
using Infrastructure.ORM.Syntax.Operators;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using DbOperator = Infrastructure.ORM.Syntax.Operators.DbOperator;

namespace Integration.Concepts.Components.Loading.Planned
{
    /// <summary>
    /// Loads planned articles by a database filter, by external ids, or by the keys of modelled
    /// articles.
    /// </summary>
    public interface IPlannedArticlesLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadBy(DbFilter filter);
        IEnumerable<TNativeObject> LoadBy(IEnumerable<PlannedArticleExtId> articleIDs);
        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledArticleKey> externalKeys);
    }
}
