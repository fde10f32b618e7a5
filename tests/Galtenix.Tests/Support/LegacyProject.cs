using System.Collections.Generic;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.Support;

/// <summary>
/// A legacy project on the test executer as the client's start gives it: the executer is the legacy
/// layer's connection (the container's, or the legacy query classes' when no container stands) and the
/// project gets its managers (WpfAppController.InitLegacyManagers).
/// </summary>
internal static class LegacyProject
{
    public static User Tester() => new("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());

    public static Project Open(NpgsqlTestExecuter executer, string number, User user)
    {
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        var project = new Project("", number, "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
        GALTENIX.WpfAppController.InitLegacyManagers(project);
        return project;
    }
}
