namespace Domain.Services.Responsibilities
{
    /// <summary>
    /// The responsibilities service the container hands to each file view (FileViewModelFactory);
    /// no member of it is called.
    /// </summary>
    public class ResponsibilityService : IResponsibilityService
    {
    }
}
