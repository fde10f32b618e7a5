using System.Linq;
using Infrastructure.Preferences;

namespace Infrastructure
{
    /// <summary>
    /// Whether a password is strong enough for the legacy (user name and password) login: at least
    /// the minimum length the database preference "password-minimum-length" sets (8 without it),
    /// with letters and digits both.
    /// </summary>
    public class PasswordCheck
    {
        public const string MinimumLengthPreference = "password-minimum-length";

        private const int DefaultMinimumLength = 8;

        private readonly IDbPreferenceService preferences;

        public PasswordCheck(IDbPreferenceService preferences)
        {
            this.preferences = preferences;
        }

        public int MinimumLength => preferences.GetPreference(MinimumLengthPreference, DefaultMinimumLength);

        public bool IsStrongPassword(string password)
        {
            return !string.IsNullOrEmpty(password)
                   && password.Length >= MinimumLength
                   && password.Any(char.IsLetter)
                   && password.Any(char.IsDigit);
        }
    }
}
