using Integration.Components.Concepts;

namespace Integration.Components
{
    /// <summary>
    /// Same shape as IModelledArticle, but it carries a ModelledInstanceId.
    /// </summary>
    public interface IModelledInstance : IIdentifiable
    {
        ModelledInstanceId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
