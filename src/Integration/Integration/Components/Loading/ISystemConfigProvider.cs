/*
 * Supplies attribute configuration per discipline: the disciplines that are supported, the
 * configuration for a single discipline, and every discipline paired with its configuration.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading
{
    public interface ISystemConfigProvider
    {

        IEnumerable<Discipline> SupportedDisciplines { get; }

        IAttributeConfigurationExtended GetApplicableTo(Discipline discipline);

        IEnumerable<KeyValuePair<Discipline, IAttributeConfigurationExtended>> GetAll();

    }
}
