namespace Domain
{
    /// <summary>The signed-in user's name as people read it.</summary>
    public interface IUserInfo
    {
        string FirstName { get; }

        string LastName { get; }
    }
}
