namespace Domain.Services
{
    /// <summary>
    /// The project the user has open now.
    /// </summary>
    public interface IProjectService
    {
        IProject GetCurrentProject();
    }
}
