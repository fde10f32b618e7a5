/*
 * Extends IFieldDataManager with a settable report item, a window cache built from a report flag,
 * and get-or-create field access.
 */
namespace Domain.Services.DynGUI
{
    using Domain.DynGui;

    public interface IReportFieldDataManager : IFieldDataManager
    {
        Report Item { get; set; }

        WindowCache WindowCache { get; }

        IDynamicFieldData GetOrCreateField(FieldCache field);

        void SetFlagCacheForReport(FlagCache reportFlag);
    }
}
