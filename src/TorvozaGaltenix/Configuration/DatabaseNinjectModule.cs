/*
 * Binds SqlConnection to the connection held by ProjectBase.CurrentInstance, read at each
 * resolution rather than at load, and maps ISqlExceptionHandler to SqlExceptionHandler.
 */
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.DI;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.SQL;
using Desktop.Common.Connection.Infrastructure;

namespace Torvoza.Galtenix.Configuration
{
    public class DatabaseNinjectModule : IoCModule
    {
        public override void Load()
        {
            this.Bind<SqlConnection>().ToMethod(c => ProjectBase.CurrentInstance.Connection);
            this.Bind<ISqlExceptionHandler>().To<SqlExceptionHandler>();
        }
    }
}
