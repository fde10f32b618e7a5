/*
 * Tree node whose label is the current project's name, read on every access.
 */
using Frontend.Controls.WPF.TreeView;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.ViewModel
{
    public class ProjectLevelViewModel : TreeViewItemViewModel
    {
        public override string Label => ProjectBase.CurrentInstance.Name;
    }
}
