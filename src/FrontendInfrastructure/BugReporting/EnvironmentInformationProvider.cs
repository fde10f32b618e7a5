using System;
using Domain;
using Infrastructure;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Tells the bug reports and the login log where the client runs: the open project's server and
    /// database, the signed-in user's name and rights, and the application's name. Before a project
    /// is open only the application's name is known.
    /// </summary>
    public class EnvironmentInformationProvider : IEnvironmentInformationProvider
    {
        private readonly Func<IProject> currentProject;
        private readonly Func<IUser> currentUser;

        public EnvironmentInformationProvider(Func<IProject> currentProject, Func<IUser> currentUser)
        {
            this.currentProject = currentProject;
            this.currentUser = currentUser;
        }

        public IEnvironmentInformation GetEnvironmentInformation()
        {
            var information = new EnvironmentInformation { ApplicationName = GaltenixInfo.ApplicationName() };

            IProject project;
            try
            {
                project = currentProject();
            }
            catch (InvalidOperationException)
            {
                // No project is open yet (the container's project binding refuses then).
                return information;
            }

            information.ServerName = project.ServerName;
            information.DatabaseName = project.DatabaseName;

            var user = currentUser();
            var fullName = $"{user.FirstName} {user.LastName}".Trim();
            information.FullName = fullName.Length > 0 ? fullName : user.UserName;
            // The levels as numbers (1 full access … 5 none): the level names have several aliases.
            information.UserPermissions = $"{user.UserName}: admin {user.IsAdmin}, rooms {(int)user.RoomRights}, equipment {(int)user.EquipmentRights}, " +
                                          $"systems {(int)user.SystemRights}, tender {(int)user.TenderRights}, consignation {(int)user.ConsignationRights}, " +
                                          $"TDB {(int)user.TdbRights}, model store {(int)user.ModelStoreRights}";
            return information;
        }
    }
}
