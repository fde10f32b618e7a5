using Domain;
using Domain.Services;
using Infrastructure.Data;
using Ninject;
using Torvoza.Galtenix.Configuration;

namespace Galtenix.Tests.DomainServices;

/// <summary>
/// The domain services as the client's container binds them (DomainServicesModule over the ORM
/// bindings of OrmNinjectModule), on the test database, for one project and one signed-in user.
/// </summary>
internal static class DomainServicesKernel
{
    private sealed class Project(string id) : IProject
    {
        public string Id => id;
        public string DatabaseName => "galtenix";
        public string ServerName => "localhost";
    }

    public static StandardKernel Create(ISqlExecuter executer, string projectId = "P1", IUserPermission? user = null)
    {
        var kernel = new StandardKernel(new DomainServicesModule(), new OrmNinjectModule());
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<IProject>().ToConstant(new Project(projectId));
        if (user != null)
            kernel.Bind<IUserPermission>().ToConstant(user);
        return kernel;
    }
}
