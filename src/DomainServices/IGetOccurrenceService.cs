/*
 * Looks up an occurrence either by its id or by its number.
 */
namespace Domain.Services
{
    public interface IGetOccurrenceService
    {
        Occurrence GetByOccurrenceId(string occurrenceId);

        Occurrence GetByOccurrenceNumber(string number);
    }
}
