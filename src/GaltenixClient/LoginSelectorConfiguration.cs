namespace Galtenix.Client
{
    /// <summary>
    /// What the login selector offers: every method but the disabled one (none by default).
    /// </summary>
    public sealed class LoginSelectorConfiguration
    {
        public LoginMethod? DisabledLoginMethod { get; set; }
    }
}
