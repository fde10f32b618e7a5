using System.Collections.Generic;
using System.Security;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Services
{
    using global::Domain;
    using Frontend.Infrastructure.Data;

    /// <summary>
    /// The signatures chain the calls: GetCurrentUser's User feeds GetAppData, and both the User
    /// and the BaseAppData feed GetSelectedProjects.
    /// </summary>
    public interface IProjectBuilder
    {
        /// <exception cref="GaltenixSqlException">
        /// When an internal error occures.
        /// </exception>
        List<ProjectBase> GetSelectedProjects(BaseAppData appData, User currentUser, ISqlExecuter executer);

        /// <exception cref="GaltenixSqlException">
        /// When an internal error occures.
        /// </exception>
        BaseAppData GetAppData(ISqlExecuter executer, string selectedServer, string selectedDatabase, User user);

        /// <exception cref="GaltenixSqlException">
        /// When an internal error occures.
        /// </exception>
        User GetCurrentUser(string username, SecureString password, ISqlExecuter executer);
    }
}
