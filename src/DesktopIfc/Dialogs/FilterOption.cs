/*
 * Defines the selection-based scopes offered by the occurrence IFC sync dialog. FilterOption wraps
 * one scope, and its ToString returns the localized name, so a bound list shows readable text.
 * ToString returns an empty string for an unknown enum value or a null lookup.
 */
namespace Desktop.Ifc.Dialogs
{
    public enum FilterType
    {
        SelectedOccurrences,
        SelectedSystemComponents,
        SelectedArticles,
        SelectedSystems
    }

    public class FilterOption
    {
        public FilterOption(FilterType syncType)
        {
            SyncType = syncType;
        }

        public FilterType SyncType { get; set; }

        public override string ToString()
        {
            return GetSyncTypeName() ?? "";
        }

        private string GetSyncTypeName() =>
            SyncType switch
            {
                FilterType.SelectedArticles => Languages.Language.GetLang("LANG_SELECTED_ITEMS"),
                FilterType.SelectedSystems => Languages.Language.GetLang("LANG_SELECTED_SYSTEMS"),
                FilterType.SelectedSystemComponents => Languages.Language.GetLang("LANG_SELECTED_SYSTEM_COMPONENTS"),
                FilterType.SelectedOccurrences => Languages.Language.GetLang("LANG_SELECTED_OCCURRENCES"),
                _ => string.Empty
            };
    }
}
