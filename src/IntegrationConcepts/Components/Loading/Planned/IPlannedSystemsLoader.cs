/*
 * Declares loading of planned-system containers by modelled system keys under a discipline, by
 * filter, or by external ids.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedSystemsLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadByKeys(
            IEnumerable<ModelledSystemKey> keys,
            Discipline discipline);

        /// <summary>
        /// Filtered loading needs a discipline and an extended attribute configuration; external-id
        /// loading needs neither.
        /// </summary>
        IEnumerable<TNativeObject> LoadByDbFilter(
            DbFilter filter,
            Discipline discipline,
            IAttributeConfigurationExtended config);

        IEnumerable<TNativeObject> FetchByExtIds(IEnumerable<PlannedSystemExtId> extIDs);
    }
}
