using Frontend.Controls.WPF;
using Infrastructure.Extensions;
using Infrastructure.Preferences;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Login
{
    /// <summary>
    /// Opens the user's account page of the identity server (preference "identity-server-address"
    /// with "profile/" appended) in the browser, where the password is changed.
    /// </summary>
    public sealed class AccountService
    {
        private const string Endpoint = "profile/";
        private readonly IDbPreferenceService preferenceService;

        public AccountService(IDbPreferenceService preferenceService)
        {
            this.preferenceService = preferenceService;
        }

        public Task ShowAccountAsync(CancellationToken cancellationToken = default)
        {
            var uri = preferenceService.GetPreference<string>("identity-server-address").UrlCombine(Endpoint);
            return UriHandler.LaunchUriAsync(new System.Uri(uri), cancellationToken);
        }
    }
}
