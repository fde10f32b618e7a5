/*
 * Binds five user interfaces to the same CurrentUser object of the current project, read anew on
 * each resolution. Objects that were injected earlier keep the user that was current at that time.
 */
using Domain;
using Frontend.Infrastructure.DI;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Configuration
{
    public class SecurityNinjectModule : IoCModule
    {
        public override void Load()
        {
            Bind<IUser>().ToMethod(c => ProjectBase.CurrentInstance.CurrentUser);
            Bind<IUserPermission>().ToMethod(c => ProjectBase.CurrentInstance.CurrentUser);
            Bind<IUserResponsibilities>().ToMethod(c => ProjectBase.CurrentInstance.CurrentUser);
            Bind<IUserInfo>().ToMethod(c => ProjectBase.CurrentInstance.CurrentUser);
            Bind<IUserIdentity>().ToMethod(c => ProjectBase.CurrentInstance.CurrentUser);
        }
    }
}
