using Domain;
using Torvoza.Galtenix.Classes;

namespace Galtenix.Client
{
    /// <summary>
    /// A finished login: the project chosen, with the application data and user it was opened with.
    /// </summary>
    public sealed class LoginSelectorResult
    {
        public LoginSelectorResult(ProjectBase project, BaseAppData appData, User user)
        {
            Project = project;
            AppData = appData;
            User = user;
        }

        public ProjectBase Project { get; }

        public BaseAppData AppData { get; }

        public User User { get; }
    }
}
