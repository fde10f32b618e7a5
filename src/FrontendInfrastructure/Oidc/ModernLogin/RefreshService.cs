/*
 * Runs a refresh through RefreshClient and turns every outcome into a RefresherResult. Its
 * Refreshing flag is read by the token holder's scheduler to avoid starting overlapping refreshes.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Infrastructure;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal class RefreshService : IRefreshService
    {
        private readonly RefreshClient client;

        public RefreshService(RefreshClient client)
        {
            this.client = client;
        }

        public bool Refreshing { get; private set; }
        
        public async Task<RefresherResult> RefreshAsync(string refreshToken)
        {
            this.Refreshing = true;
            var result = await this.RefreshInternalAsync(refreshToken).ConfigureAwait(false);
            // Reached on every path because RefreshInternalAsync catches all exceptions, so the
            // flag cannot stay set after a failed refresh.
            this.Refreshing = false;

            return result;
        }

        private async Task<RefresherResult> RefreshInternalAsync(string refreshToken)
        {
            try
            {
                var refreshedToken = await this.client.GetRefreshedTokenAsync(refreshToken).ConfigureAwait(false);
                return new RefresherResult(RefreshStatus.Success, refreshedToken);
            }
            catch (UnrecoverableRefreshException)
            {
                return new RefresherResult(RefreshStatus.UnrecoverableError);
            }
            catch (RecoverableRefreshException)
            {
                return new RefresherResult(RefreshStatus.RecoverableError);
            }
            catch (Exception ex)
            {
                GaltenixLogger.LogWarning<RefreshService>("Exception occured during token refresh: {0}. This exception was unhendled by {1}.{2}, most likely network-related", ex.Message, nameof(HttpClient), nameof(IdentityModel.Client.HttpClientTokenRequestExtensions.RequestRefreshTokenAsync));
                return new RefresherResult(RefreshStatus.RecoverableError);
            }
        }
    }
}
