using Infrastructure.ORM.Persistence;

namespace Domain.Services
{
    /// <summary>Creates occurrences of articles.</summary>
    public class CreateOccurrenceService : ICreateOccurrenceService
    {
        private readonly IDbItemPersister<Occurrence> persister;

        public CreateOccurrenceService(IDbItemPersister<Occurrence> persister)
        {
            this.persister = persister;
        }

        public Occurrence AddOccurrence(Article article, int quantity)
        {
            var occurrence = new Occurrence
            {
                Article = article,
                Quantity = quantity
            };
            return persister.Save(occurrence) ? occurrence : null;
        }
    }
}
