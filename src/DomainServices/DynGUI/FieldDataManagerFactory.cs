/*
 * Builds field data managers. The report manager needs no dependencies. The function-program
 * project manager gets the model plus the reader, persister and SQL executer captured at
 * construction.
 */
namespace Domain.Services.DynGUI
{
    using global::System.Diagnostics.CodeAnalysis;

    public class FieldDataManagerFactory : IFieldDataManagerFactory
    {
        private readonly Infrastructure.ORM.IDbItemBuilder<Domain.DynGui.FunctionProgramDataProject> functionProgramDataReader;
        private readonly Infrastructure.ORM.Persistence.IDbItemPersister<Domain.DynGui.FunctionProgramDataProject> functionProgramDataPersister;
        private readonly Infrastructure.Data.ISqlExecuter sqlExecuter;

        /// <summary>
        /// Leaves all three dependencies null; GetReportFieldDataManager needs none of them, while
        /// GetFunctionProgramProjectFieldDataManager passes them on as they are.
        /// </summary>
        public FieldDataManagerFactory()
        {
        }

        public FieldDataManagerFactory(
            Infrastructure.ORM.IDbItemBuilder<Domain.DynGui.FunctionProgramDataProject> functionProgramDataReader,
            Infrastructure.ORM.Persistence.IDbItemPersister<Domain.DynGui.FunctionProgramDataProject> functionProgramDataPersister,
            Infrastructure.Data.ISqlExecuter sqlExecuter)
        {
            this.functionProgramDataReader = functionProgramDataReader;
            this.functionProgramDataPersister = functionProgramDataPersister;
            this.sqlExecuter = sqlExecuter;
        }

        public IReportFieldDataManager GetReportFieldDataManager()
        {
            // A new, empty manager on every call, so separate callers share no field state.
            return new ReportFieldDataManager();
        }

        public IFieldDataManager GetFunctionProgramProjectFieldDataManager(Domain.DynGui.DynGuiModel model)
        {
            // Each call creates a new manager, while the reader, persister and executer instances
            // are shared across all of them.
            return new FunctionProgramProjectFieldDataManager(model, this.functionProgramDataReader, this.functionProgramDataPersister, this.sqlExecuter);
        }
    }
}
