/*
 * Contract for obtaining field data managers; the report getter's return value is annotated as
 * never null.
 */
namespace Domain.Services.DynGUI
{
    using global::System.Diagnostics.CodeAnalysis;

    public interface IFieldDataManagerFactory
    {
        [return: global::System.Diagnostics.CodeAnalysis.NotNull]
        IReportFieldDataManager GetReportFieldDataManager();

        IFieldDataManager GetFunctionProgramProjectFieldDataManager(Domain.DynGui.DynGuiModel model);
    }
}
