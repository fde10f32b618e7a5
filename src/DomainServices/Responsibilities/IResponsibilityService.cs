namespace Domain.Services.Responsibilities
{
    /// <summary>
    /// The responsibilities service FileViewModelFactory hands to each FileViewModel; no member
    /// of it is called.
    /// </summary>
    public interface IResponsibilityService
    {
    }
}
