/*
 * Configures the Midafen dynamic-GUI cache manager. It sets the name and tab drawing, and turns on
 * placement with PlacementNotNull set. It uses the tdb_ relation names and three dependent data
 * tables (component, standard component and system). Cache lookup and invalidation both target the
 * Midafen window cache of the passed provider.
 */
using Frontend.WPF.Services;
using Language = Languages.Language;

namespace Desktop.Common.DynGui.Manager
{
    public class MidafenCacheManager : DynamicCacheManager
    {
        public MidafenCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_MIDAFEN");
            DrawTab = true;
            UsePlacement = true;
            PlacementNotNull = true;

            FlagRelation = "tdb_flag";
            GroupRelation = "tdb_group";
            GroupElementRelation = "tdb_group_element";
            FieldRelation = "tdb_field";
            DataDependentTables = new[]
            {
                "tdb_data_component",
                "tdb_data_standard_component",
                "tdb_data_system",
            };
            // Built after the four relation names are set, because they are passed in as its
            // arguments.
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }
        public override string ConfirmSavingCacheMessage => Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_MIDAFEN");

        /// <summary>
        /// Returns a fresh settings instance on every access.
        /// </summary>
        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.MidafenCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.MidafenWindowCache;

        /// <summary>
        /// Invalidates only the Midafen window cache.
        /// </summary>
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateMidafenWindowCache();
    }
}
