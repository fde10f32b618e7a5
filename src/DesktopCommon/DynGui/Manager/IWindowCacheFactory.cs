using Domain.DynGui;

namespace Desktop.Common.DynGui.Manager
{
    /// <summary>Loads the dynamic form layout (window cache) of each module from the database.</summary>
    public interface IWindowCacheFactory
    {
        WindowCache GetArticleCache();

        WindowCache GetArticleInstanceCache();

        WindowCache GetArticleTypeCache();

        WindowCache GetFunctionProgramCache();

        WindowCache GetRdsCache();

        WindowCache GetReportCache();

        WindowCache GetPurchaseAndConsignationCache();

        WindowCache GetPurchaseOnlyCache();

        WindowCache GetConsignationOnlyCache();

        WindowCache GetMidafenCache();

        WindowCache GetSystemCache();
    }
}
