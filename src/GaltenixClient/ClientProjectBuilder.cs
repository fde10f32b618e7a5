using System.Collections.Generic;
using Domain;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Services;

namespace Galtenix.Client
{
    /// <summary>
    /// Builds what the client's login offers: the legacy layer's projects (030 Project) over the
    /// client's application data (030 AppData, with the VO action table), one for each project the
    /// user may see.
    /// </summary>
    public sealed class ClientProjectBuilder : ProjectBuilder
    {
        public override List<ProjectBase> GetSelectedProjects(BaseAppData appData, User currentUser, ISqlExecuter executer)
        {
            var projects = new List<ProjectBase>();
            var query = GetProjectQuery(executer);
            if (query == null)
            {
                return projects;
            }

            foreach (var row in query)
            {
                projects.Add(new Project(DBUtil.FromDbString(row["constructor"]), DBUtil.FromDbString(row["id"]), DBUtil.FromDbString(row["name"]), appData, () => QueryLegacy.GetExecuterUI()));
            }

            return projects;
        }

        public override BaseAppData GetAppData(ISqlExecuter executer, string selectedServer, string selectedDatabase, User user)
        {
            return new AppData(executer, selectedServer, selectedDatabase, user);
        }
    }
}
