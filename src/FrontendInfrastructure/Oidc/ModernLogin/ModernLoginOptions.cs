/*
 * Settable endpoint addresses and identity token used by the modern login flow.
 */
namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    public class ModernLoginOptions
    {
        public string TokenEndpoint { get; set; }

        public string EndSessionEndpoint { get; set; }

        public string IdentityToken { get; set; }
    }
}
