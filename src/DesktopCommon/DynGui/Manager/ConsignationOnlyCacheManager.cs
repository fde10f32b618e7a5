using Frontend.WPF.Services;

namespace Desktop.Common.DynGui.Manager
{
    /// <summary>
    /// Consignation-only variant of the purchase layout: the flags placed under "consignation".
    /// </summary>
    internal class ConsignationOnlyCacheManager : PurchaseCommonCacheManager
    {
        public ConsignationOnlyCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
        }

        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.ConsignationOnlyCacheSettings();
    }
}
