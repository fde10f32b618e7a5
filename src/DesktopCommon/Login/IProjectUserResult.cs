/*
 * Project login result: access token, its lifetime, database, project id and username.
 */
namespace Desktop.Common.Login
{
    public interface IProjectUserResult
    {
        string AccessToken { get; }
        string Database { get; }
        int ExpiresInSeconds { get; }
        string ProjectId { get; }
        string Username { get; }
    }
}
