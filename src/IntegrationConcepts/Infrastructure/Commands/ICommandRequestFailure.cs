using System.Collections.Generic;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// Reports a failed request together with the instance, parent and thing ids it touched.
    /// </summary>
    public interface ICommandRequestFailure
    {
        /// <summary>
        /// Describes the domain object, separately from ErrorDescription, which describes the
        /// error.
        /// </summary>
        string DomainObjectDescription { get; }

        /// <summary>
        /// Human friendly 
        /// </summary>
        string ErrorDescription { get; }

        /// <summary>
        /// Identifies erroired instances
        /// </summary>
        IEnumerable<string> InstanceIds { get; }

        /// <summary>
        /// The units are a host application's unique identifiers for 
        /// a given thing or object that we are working with. For our use,
        /// this is the externalid of the occurrence in the planner.
        /// </summary>
        string ThingId { get; }

        /// <summary>
        /// Identifies erroneous space.id. Use for ThingId when the distinction is important.
        /// </summary>
        IEnumerable<string> ModelledParentIds { get; }
    }
}
