namespace Domain.Services.DynGUI
{
    using System.Diagnostics.CodeAnalysis;

    public interface IFieldDataManagerFactory
    {
        /// <summary>
        /// Callers may rely on a non-null manager.
        /// </summary>
        [return: System.Diagnostics.CodeAnalysis.NotNull]
        IReportFieldDataManager GetReportFieldDataManager();
    }
}
