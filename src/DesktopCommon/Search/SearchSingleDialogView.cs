using System.Windows;
using System.Windows.Controls;

namespace Desktop.Common.Search
{
    /// <summary>The selection dialog of one item.</summary>
    public class SearchSingleDialogView : SearchDialogView
    {
        public SearchSingleDialogView(Window owner)
            : base(owner, Languages.Language.GetLang("LANG_SELECT"), SelectionMode.Single)
        {
        }
    }
}
