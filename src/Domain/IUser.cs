namespace Domain
{
    /// <summary>The signed-in user: who it is, its rights and responsibilities, and its password.</summary>
    public interface IUser : IUserPermission, IUserResponsibilities, IUserInfo, IUserIdentity
    {
        /// <summary>The MD5 of user name and password the user signed in with.</summary>
        string PasswordHash { get; set; }

        /// <summary>Changes the user's database password; false when the database refused it.</summary>
        bool ChangePassword(string newPassword);
    }
}
