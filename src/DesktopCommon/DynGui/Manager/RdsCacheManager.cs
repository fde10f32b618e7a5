/*
 * Configures the RFP dynamic-GUI cache manager with its name, tab drawing and the rfp_ relations.
 * Its dependent data tables are room, standard room and zone. Cache access and invalidation both
 * go to the Rds window cache of the passed provider.
 */
using Frontend.WPF.Services;
using Language = Languages.Language;

namespace Desktop.Common.DynGui.Manager
{
    public class RdsCacheManager : DynamicCacheManager
    {
        public RdsCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_RFP");

            // UsePlacement is not set here, unlike the function program, Midafen and system
            // managers.
            DrawTab = true;

            FlagRelation = "rfp_flag";
            GroupRelation = "rfp_group";
            GroupElementRelation = "rfp_group_element";
            FieldRelation = "rfp_field";
            DataDependentTables = new[]
            {
                "rfp_data_room",
                "rfp_data_std_room",
                "rfp_data_zone"
            };
            // Constructed last so it receives the relation names assigned above.
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }
        public override string ConfirmSavingCacheMessage => Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_RFP");

        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.RDSCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.RdsWindowCache;
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateRdsWindowCache();
    }
}
