/*
 * Base class for building a login: subclasses supply the app data and the project list, while the
 * shared methods load the user and run the project query.
 */
using Desktop.Common.Login;
using Domain;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using System.Collections.Generic;
using System.Security;

namespace Torvoza.Galtenix.Services
{
    public abstract class ProjectBuilder : IProjectBuilder
    {
        public abstract List<ProjectBase> GetSelectedProjects(BaseAppData appData, User currentUser, ISqlExecuter executer);

        public abstract BaseAppData GetAppData(ISqlExecuter executer, string selectedServer, string selectedDatabase, User user);

        public User GetCurrentUser(string username, SecureString password, ISqlExecuter executer)
        {
            var userBuilder = new UserBuilder(() => new UserDataReader(executer));
            return userBuilder.LoadUser(username, password, executer);
        }

        public ISqlEnumerableResult GetProjectQuery(ISqlExecuter executer)
        {
            // The database decides visibility through can_see_this_project; rows come back sorted
            // by id.
            var result = executer.ExecuteQuery("SELECT id, name, constructor FROM project WHERE can_see_this_project(id) ORDER BY id");

            // Returning null on failure lets callers tell a failed query apart from a user with
            // zero visible projects.
            if (!result.Success) return null;

            return result;
        }
    }
}
