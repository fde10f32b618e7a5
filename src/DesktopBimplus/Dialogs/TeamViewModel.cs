namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// ViewModel that contains some basic information about a Bimplus Team.
    /// </summary>
    public class TeamViewModel
    {
        /// <summary>
        /// Slug identifies the team in API calls; the display name is only shown.
        /// </summary>
        public TeamViewModel(string slug, string displayName)
        {
            this.Slug = slug;
            this.DisplayName = displayName;
        }

        public string Slug { get; }
        public string DisplayName { get;  }
    }
}
