/*
 * An internal purchase cache manager that keeps the shared purchase configuration and only swaps
 * in purchase-only settings, created anew on each read.
 */
using Frontend.WPF.Services;

namespace Desktop.Common.DynGui.Manager
{
    internal class PurchaseOnlyCacheManager : PurchaseCommonCacheManager
    {
        public PurchaseOnlyCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
        }
        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.PurchaseOnlyCacheSettings();
    }
}
