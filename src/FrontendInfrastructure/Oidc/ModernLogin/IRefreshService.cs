using System.Threading.Tasks;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal interface IRefreshService
    {
        bool Refreshing { get; }

        Task<RefresherResult> RefreshAsync(string refreshToken);
    }
}
