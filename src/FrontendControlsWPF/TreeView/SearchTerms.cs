/*
 * Exposes one public string constant, ClearToken, for shared use.
 */
namespace Frontend.Controls.WPF.TreeView
{
    public static class SearchTerms
    {
        public const string ClearToken = "§";
    }
}
