using System.Collections.Generic;
using Integration.Components.Concepts;
using Integration.Concepts;

namespace Integration.Components.Loading
{
    /// <summary>
    /// Gives the attribute configuration for each supported discipline.
    /// </summary>
    public interface ISystemConfigProvider
    {

        IEnumerable<Discipline> SupportedDisciplines { get; }

        /// <summary>
        /// Configuration for a single discipline.
        /// </summary>
        IAttributeConfigurationExtended GetApplicableTo(Discipline discipline);

        IEnumerable<KeyValuePair<Discipline, IAttributeConfigurationExtended>> GetAll();

    }
}
