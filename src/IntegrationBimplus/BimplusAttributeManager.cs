using Integration.Concepts;
using System;
using System.Collections.Generic;

namespace Integration.Bimplus
{
    /// <summary>
    /// Manages exernal attribute definitions for BIM+
    /// </summary>
    public sealed class BimplusAttributeManager: IExternalAttributeManager
    {
        /// <summary>
        /// Indicates whether new attributes can be created on BIM+ side during connector execution
        /// </summary>
        public bool SupportsAttributeCreation => false;

        /// <summary>
        /// Always throws NotSupportedException, so callers must check SupportsAttributeCreation or
        /// avoid enumerating definitions for this manager.
        /// </summary>
        public IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions()
        {
            // Throwing rather than returning an empty sequence makes any enumeration attempt fail
            // loudly.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Method in use when the attribute mapping doesn't exist.
        /// If there is more than one XML element consuming the same attribute mapping rule, this method is only called for the first one
        /// </summary>
        public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element)
        {
        }
    }
}
