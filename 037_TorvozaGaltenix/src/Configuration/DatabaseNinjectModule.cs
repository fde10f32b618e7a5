using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.DI;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.SQL;

namespace Torvoza.Galtenix.Configuration
{
    public class DatabaseNinjectModule : IoCModule
    {
        public override void Load()
        {
            // Every request returns the current project's connection, so no second connection is
            // created.
            this.Bind<cSQLConnection>().ToMethod(c => ProjectBase.CurrentInstance.Connection);
            // SharedAddinsNinjectModule also binds ISqlExceptionHandler.
            this.Bind<ISqlExceptionHandler>().To<SqlExceptionHandler>();
        }
    }
}
