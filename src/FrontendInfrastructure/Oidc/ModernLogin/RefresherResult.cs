/*
 * Carries a refresh status and, only for a successful refresh, the new token; otherwise Token is
 * null.
 */
namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal class RefresherResult
    {
        public RefresherResult(RefreshStatus status, SlidingToken token = null)
        {
            this.Status = status;
            this.Token = token;
        }

        public RefreshStatus Status { get; }
        public SlidingToken Token { get; }
    }
}
