/*
 * Supplies the responsibilities a user may write for occurrences to the shared
 * responsibility-provider base, along with the item cache.
 */
using Domain;
using Infrastructure;
using Integration.Concepts.Import;
using Integration.Concepts.Import.OccurrenceImporter;

namespace Frontend.Integration.Responsibility
{
    public class OccurrenceResponsibilityProvider : ResponsibilityProviderBase<Occurrence>, IOccurrenceResponsibilityProvider
    {
        /// <summary>
        /// The lambda reads WritableResponsibilitiesForOccurrences whenever the base invokes it,
        /// not once here at construction.
        /// </summary>
        public OccurrenceResponsibilityProvider(IUserResponsibilities userResponsibilities, IItemCache itemCache) 
            : base(() => userResponsibilities.WritableResponsibilitiesForOccurrences, itemCache) { }
    }
}
