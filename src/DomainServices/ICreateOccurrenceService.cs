namespace Domain.Services
{
    public interface ICreateOccurrenceService
    {
        /// <summary>
        /// Creates and saves an occurrence of the article with the given quantity; null when it
        /// could not be saved.
        /// </summary>
        Occurrence AddOccurrence(Article article, int quantity);
    }
}
