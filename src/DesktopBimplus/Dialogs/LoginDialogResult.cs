namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// The result of the Bimplus login dialog. Contains value the user inserted in the dialog.
    /// </summary>
    public readonly struct LoginDialogResult
    {
        /// <summary>
        /// Server is the configured Bimplus server, not something the user typed.
        /// </summary>
        public LoginDialogResult(bool clickedOk, string server, string username, string password, bool rememberCredentials)
        {
            this.ClickedOk = clickedOk;
            this.Server = server;
            this.Username = username;
            this.Password = password;
            this.RememberCredentials = rememberCredentials;
        }

        /// <summary>
        /// If the user clicked ok and not cancel in the dialog.
        /// </summary>
        public bool ClickedOk { get; }

        /// <summary>
        /// The username of the Bimplus user.
        /// </summary>
        public string Username { get; }

        /// <summary>
        /// The password of the Bimplus user.
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// If the user has selected that the application should remember the credentials for next time the user logs in.
        /// </summary>
        public bool RememberCredentials { get; }

        /// <summary>
        /// Server the credentials belong to.
        /// </summary>
        public string Server { get; }
    }
}
