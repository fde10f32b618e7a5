using Domain;
using Domain.Services;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Services
{
    /// <summary>
    /// Reads the occurrence an internal id stands for (the id holds the database id) from the
    /// database.
    /// </summary>
    public class OccurrencesManager : IOccurrencesManager
    {
        private readonly IGetOccurrenceService getOccurrenceService;

        public OccurrencesManager(IGetOccurrenceService getOccurrenceService)
        {
            this.getOccurrenceService = getOccurrenceService;
        }

        public Occurrence GetByID(PlannedOccurrenceId id)
        {
            return getOccurrenceService.GetByOccurrenceId(id?.Value);
        }
    }
}
