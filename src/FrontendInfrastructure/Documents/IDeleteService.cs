namespace Frontend.Infrastructure.Documents
{
    /// <summary>Deletes a stored document by its id.</summary>
    public interface IDeleteService
    {
        void Delete(int fileId);
    }
}
