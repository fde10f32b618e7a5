/*
 * Loads the projects the current user may see and turns each row into a ProjectBase, returning an
 * empty list when the project query fails. Each project gets an executer factory that calls
 * QueryLegacy.GetExecuterUI when invoked, rather than using the executer passed in here.
 */
using Domain;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using System.Collections.Generic;
using System.Security;

namespace Torvoza.Galtenix.Services
{
    public class PluginProjectBuilder : ProjectBuilder
    {
        public override List<ProjectBase> GetSelectedProjects(BaseAppData appData, User currentUser, ISqlExecuter executer)
        {
            var query = GetProjectQuery(executer);

            if (query == null) return new List<ProjectBase>();

            var allProjects = new List<ProjectBase>();
            foreach (var row in query)
            {
                var constructor = DBUtil.FromDbString(row["constructor"]);
                var id = DBUtil.FromDbString(row["id"]);
                var name = DBUtil.FromDbString(row["name"]);

                // The lambda delays the lookup, so the project uses whichever UI executer is
                // current when it runs a query.
                var project = new ProjectBase(constructor, id, name, appData, () => QueryLegacy.GetExecuterUI());
                allProjects.Add(project);
            }

            return allProjects;
        }

        public override BaseAppData GetAppData(ISqlExecuter executer, string selectedServer, string selectedDatabase, User user)
        {
            return new BaseAppData(executer, selectedServer, selectedDatabase, user);
        }
    }
}
