/*
 * A dynamic field selector dialog whose selection window is a
 * Midafen2ExcelAttributeSelectionWindow for the dialog's project, fixed to "component".
 */
using System.Resources;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;


namespace galteNix
{
    public class TdbDynFieldSelectorDialog : DynFieldSelectorDialog
    {
        public TdbDynFieldSelectorDialog(Window oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject)
        {
        }

        protected override DynamicGUIElemsTreeSelectionWindow CreateSelectionWindow()
        {
            return new Midafen2ExcelAttributeSelectionWindow(this, this.oProject, "component");
        }
    }
}
