/*
 * A purchase cache manager variant that keeps all configuration from PurchaseCommonCacheManager.
 * It differs only by supplying purchase-and-consignation settings, created anew on each read.
 */
using Frontend.WPF.Services;

namespace Desktop.Common.DynGui.Manager
{
    public class PurchaseAndConsignationCacheManager : PurchaseCommonCacheManager
    {
        public PurchaseAndConsignationCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
        }
        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.PurchaseAndConsignationCacheSettings();
    }
}
