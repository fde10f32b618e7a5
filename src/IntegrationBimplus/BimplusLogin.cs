namespace Integration.Bimplus
{
    using Infrastructure.Exceptions;

    /// <summary>
    /// Credential payload sent to AuthorizeAsync.
    /// </summary>
    public class BimplusLogin
    {
        /// <summary>
        /// Parameterless constructor, for use by serializers.
        /// </summary>
        public BimplusLogin()
        {
        }

        public BimplusLogin(string userId, string password)
        {
            UserId = userId;
            Password = password;
        }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }
    }
}
