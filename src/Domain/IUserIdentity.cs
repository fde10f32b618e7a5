namespace Domain
{
    /// <summary>Who the signed-in user is.</summary>
    public interface IUserIdentity
    {
        string UserName { get; }
    }
}
