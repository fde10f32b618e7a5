/*
 * Configures the report dynamic-GUI cache manager with its name, no tab drawing and the report_
 * relations. Settings and cache access point at report-specific types.
 */
using Frontend.WPF.Services;
using Language = Languages.Language;

namespace Desktop.Common.DynGui.Manager
{
    public class ReportCacheManager : DynamicCacheManager
    {
        public ReportCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_REPORTS");
            DrawTab = false;

            FlagRelation = "report_flag";
            GroupRelation = "report_group";
            GroupElementRelation = "report_group_element";
            // No DataDependentTables are assigned here, unlike the other managers in this
            // namespace.
            FieldRelation = "report_field";
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }
        public override string ConfirmSavingCacheMessage => Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_REPORT");

        /// <summary>
        /// A new settings object is created on each read.
        /// </summary>
        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.ReportCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.ReportWindowCache;
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateReportWindowCache();
    }
}
