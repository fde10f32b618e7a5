/*
 * Shared base for the purchase cache managers. The constructor sets the purchase name and turns on
 * placement without tabs. It also sets the purchase_ relations and five dependent data tables for
 * agreements, offers, orders, tenders and tender groups. Subclasses supply Settings, which this
 * class does not override.
 */
using Frontend.WPF.Services;
using Language = Languages.Language;

namespace Desktop.Common.DynGui.Manager
{
    public abstract class PurchaseCommonCacheManager : DynamicCacheManager
    {
        protected PurchaseCommonCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_PURCHASE");
            DrawTab = false;
            UsePlacement = true;
            FlagRelation = "purchase_flag";
            GroupRelation = "purchase_group";
            GroupElementRelation = "purchase_group_element";
            FieldRelation = "purchase_field";
            DataDependentTables = new[]
            {
                "agreement_data",
                "offer_data",
                "order_data",
                "tender_data",
                "tender_group_data"
            };
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }
        public override string ConfirmSavingCacheMessage => Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_PURCHASE");

        /// <summary>
        /// Every subclass uses the tender window cache, so each purchase variant reads and
        /// invalidates that same cache.
        /// </summary>
        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.TenderWindowCache;
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateTenderWindowCache();
    }
}
