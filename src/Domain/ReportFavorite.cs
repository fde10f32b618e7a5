using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A PDF report a user keeps among the favourites: his own, or shared with every user.
    /// </summary>
    public class ReportFavorite : DbParametricItem
    {
        public int Id { get; set; }

        public int ReportId { get; set; }

        /// <summary>User name of the user who marked it.</summary>
        public string UserName { get; set; }

        public bool Shared { get; set; }
    }
}
