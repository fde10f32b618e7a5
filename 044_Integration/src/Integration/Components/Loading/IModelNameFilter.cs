using Infrastructure.ORM;
using Infrastructure.Syntax;

namespace Integration.Components.Loading
{
    public interface IModelNameFilter
    {
        /// <summary>
        /// The allowEmpty flag controls whether an empty filter is acceptable.
        /// </summary>
        Maybe<ModelNameFilterDefinition> CreateModelNameFilter(bool allowEmpty);

        DbFilter GetFilter(bool allowEmpty);
    }
}
