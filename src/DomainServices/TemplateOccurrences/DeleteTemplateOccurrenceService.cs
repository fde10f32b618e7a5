/*
 * Deletes a batch of template occurrences through one persister taken from the multi-item factory.
 */
using Infrastructure.Extensions;
using Infrastructure.ORM.Persistence;
using System.Collections.Generic;

namespace Domain.Services.TemplateOccurrences
{
    public class DeleteTemplateOccurrenceService : IDeleteTemplateOccurrenceService
    {
        private readonly IMultiDbItemPersisterFactory persisterFactory;

        public DeleteTemplateOccurrenceService( IMultiDbItemPersisterFactory persisterFactory )
        {
            this.persisterFactory = persisterFactory;
        }

        public bool DeleteTemplateOccurrences( IEnumerable<TemplateOccurrence> occurrences )
        {
            // A null or empty batch returns false without fetching a persister, so false does not
            // always mean that a delete failed.
            if (occurrences == null || occurrences.Empty())
            {
                return false;
            }

            var persister = this.persisterFactory.Get<TemplateOccurrence>();
            // The whole sequence goes to a single Delete call, and that call's result is returned
            // as it is.
            return persister.Delete( occurrences );
        }
    }
}
