/*
 * Configures the systems dynamic-GUI cache manager. It sets the name and tab drawing, and turns on
 * placement with PlacementNotNull set. It uses the system_ relations and a single dependent table,
 * system_data. Cache lookup and invalidation go to the system window cache of the passed provider.
 */
using Domain;
using Frontend.Controls;
using Frontend.WPF.Services;
using Languages;

namespace Desktop.Common.DynGui.Manager
{
    public class SystemCacheManager : DynamicCacheManager
    {
        public SystemCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_SYSTEMS");
            DrawTab = true;
            UsePlacement = true;
            PlacementNotNull = true;

            FlagRelation = "system_flag";
            GroupRelation = "system_group";
            GroupElementRelation = "system_group_element";
            FieldRelation = "system_field";
            DataDependentTables = new[]
            {
                "system_data"
            };
            // Created after the relations are set, since their names are its constructor
            // arguments.
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }
        public override string ConfirmSavingCacheMessage => Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_SYSTEMS");

        /// <summary>
        /// Returns a new SystemCacheSettings on every access.
        /// </summary>
        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.SystemCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.SystemWindowCache;
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateSystemWindowCache();
    }
}
