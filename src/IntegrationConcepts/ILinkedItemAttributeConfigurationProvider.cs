using System;

namespace Integration.Concepts
{
    /// <summary>
    /// Gives the linked items of a type their attribute configuration, keeping the one in use.
    /// </summary>
    public interface ILinkedItemAttributeConfigurationProvider
    {
        /// <summary>
        /// Forgets the configuration kept for the items of <paramref name="entityType"/>, so the next
        /// one asking reads the stored configurations anew.
        /// </summary>
        void ClearCachedDefaultConfigIfSet(Type entityType);
    }
}
