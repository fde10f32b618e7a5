using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A user of the program, as named in created-by and changed-by columns.</summary>
    public class GaltenixUser : DbParametricItem
    {
        public string UserName { get; set; }

        public string FullName { get; set; }
    }
}
