namespace Frontend.Infrastructure
{
    /// <summary>
    /// The Windows user running the client.
    /// </summary>
    public interface IIdentity
    {
        /// <summary>
        /// True when the user is an administrator, elevated or able to elevate when Windows asks.
        /// </summary>
        bool CanClaimAdministratorPrivilege();
    }
}
