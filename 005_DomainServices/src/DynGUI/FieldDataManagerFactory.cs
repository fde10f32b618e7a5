namespace Domain.Services.DynGUI
{
    using global::System.Diagnostics.CodeAnalysis;

    public class FieldDataManagerFactory : IFieldDataManagerFactory
    {
        /// <summary>
        /// Each call returns a fresh manager with its own empty caches.
        /// </summary>
        public IReportFieldDataManager GetReportFieldDataManager()
        {
            return new ReportFieldDataManager();
        }
    }
}
