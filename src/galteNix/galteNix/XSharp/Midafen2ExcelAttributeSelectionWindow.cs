using Languages;
using Torvoza.Galtenix.Classes;
using VO;


namespace galteNix
{
    /// <summary>
    /// Picks Midafen (technical database) attributes of one placement type: the Midafen field tree
    /// on the left, the picked attributes on the right.
    /// </summary>
    public class Midafen2ExcelAttributeSelectionWindow : DynamicGUIElemsTreeSelectionWindow
    {
        public Midafen2ExcelAttributeSelectionWindow(Window oOwner, Project oProject, string cPlacementType) : base(oOwner, oProject)
        {
            oFieldTree = new MidafenFieldTreeWindow(this, oProject, new Point(0, 0), new Dimension(180, 300), null, cPlacementType, null);
            oSelectedTree = new SelectedAttributeTreeWindow(this, new Point(220, 0), new Dimension(180, 300));
            oSelectedTree.BuildTreeView(Language.GetLang("LANG_SELECTED_ITEMS"));
        }
    }
}
