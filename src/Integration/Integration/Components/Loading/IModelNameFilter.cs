/*
 * Produces a model-name filter either as an optional definition or as a database filter; both
 * methods take an allowEmpty flag.
 */
using Infrastructure.ORM;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading
{
    public interface IModelNameFilter
    {
        Maybe<ModelNameFilterDefinition> CreateModelNameFilter(bool allowEmpty);

        DbFilter GetFilter(bool allowEmpty);
    }
}
