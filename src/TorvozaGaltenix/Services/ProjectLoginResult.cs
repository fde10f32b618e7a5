/*
 * Bundles the outcome of a login: the app data, the signed-in user and the projects that user may
 * open, with the project sequence stored through AsReadOnly.
 */
using Domain;
using Infrastructure;
using Infrastructure.Extensions;
using Torvoza.Galtenix.Classes;
using System.Collections;
using System.Collections.Generic;

namespace Torvoza.Galtenix.Services
{
    public class ProjectLoginResult
    {
        public ProjectLoginResult(BaseAppData appData, User user, IEnumerable<ProjectBase> projects)
        {
            AppData = appData;
            User = user;
            Projects = projects.AsReadOnly();
        }

        public BaseAppData AppData { get; }

        public User User { get; }

        public IReadOnlyList<ProjectBase> Projects { get; }
    }
}
