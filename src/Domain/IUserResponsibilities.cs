namespace Domain
{
    /// <summary>
    /// The responsibility codes the user may write to, for each kind of item that carries a
    /// responsibility.
    /// </summary>
    public interface IUserResponsibilities
    {
        string[] WritableResponsibilitiesForArticles { get; }

        string[] WritableResponsibilitiesForOccurrences { get; }

        string[] WritableResponsibilitiesForProducts { get; }
    }
}
