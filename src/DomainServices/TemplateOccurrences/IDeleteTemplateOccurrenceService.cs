/*
 * Deletes a batch of template occurrences and reports the outcome as a bool.
 */
namespace Domain.Services.TemplateOccurrences
{
    using global::System.Collections.Generic;

    public interface IDeleteTemplateOccurrenceService
    {
        bool DeleteTemplateOccurrences(IEnumerable<TemplateOccurrence> occurrences);
    }
}
