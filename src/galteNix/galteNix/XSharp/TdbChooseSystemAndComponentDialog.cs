/*
 * A component-or-system chooser dialog that adds a scope combo box below its search fields. Each
 * search goes to the TdbManager call that matches the chosen scope. The constructor places and
 * fills the box, and DoSearch reads its value on every search. DoSearch passes the number and name
 * text and the editable-only flag, leaving the other filters empty or zero.
 */
using System.Runtime.CompilerServices;
using System.Resources;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;
using Torvoza.Galtenix.Classes;

namespace galteNix
{
    public class TdbChooseSystemAndComponentDialog : TdbAbstractChooseComponentOrSystemDialog
    {
        protected TdbScopeSearchCB oSearchScopeCB;

        /// <summary>
        /// Adds, beside the search fields, the scope box: components and systems (""), components
        /// ("C") or systems ("S").
        /// </summary>
        public TdbChooseSystemAndComponentDialog(object oOwner, object oProject) : base(oOwner, oProject)
        {
            int nWidth = (int)global::XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Width");
            // The box's top is the canvas height less 55, so a height of 300 gives a top of 245;
            // its width is the canvas width less 100.
            int nTop = (int)(global::XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 55);
            oSearchScopeCB = new TdbScopeSearchCB(this, -1, new Point(5, nTop), new Dimension(nWidth - 100, 100), 2);
            oSearchScopeCB.FillUsing(new __Array(new __Usual[] {
                new __Array(new __Usual[] { Languages.Language.GetLang("LANG_COMPONENTS_AND_SYSTEMS"), "" }),
                new __Array(new __Usual[] { Languages.Language.GetLang("LANG_COMPONENTS"), "C" }),
                new __Array(new __Usual[] { Languages.Language.GetLang("LANG_SYSTEMS"), "S" }) }));
            // Item numbers start at 1, so a new dialog searches components and systems.
            oSearchScopeCB.CurrentItemNo = 1;
            oSearchScopeCB.Show();
        }

        [ClipperCallingConvention(new string[] { })]
        public override __Array DoSearch([CompilerGenerated] params __Usual[] a)
        {
            Torvoza.Galtenix.Classes.TdbManager oTdb = (Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager;
            __Array result;
            // Any value other than "C" or "S", including the empty value of the first entry, falls
            // through to the combined search.
            if (oSearchScopeCB.Value == new __Usual("C"))
            {
                result = oTdb.SearchComponents((string)oSearchNumberSLE.CurrentText, (string)oSearchNameSLE.CurrentText, "", "", 0u, this.lSearchOnlyEditable, false);
            }
            else if (oSearchScopeCB.Value == new __Usual("S"))
            {
                result = oTdb.SearchSystems((string)oSearchNumberSLE.CurrentText, (string)oSearchNameSLE.CurrentText, "", "", 0u, this.lSearchOnlyEditable, false);
            }
            else
            {
                result = oTdb.SearchComponentsAndSystems((string)oSearchNumberSLE.CurrentText, (string)oSearchNameSLE.CurrentText, "", "", 0u, this.lSearchOnlyEditable, false);
            }
            return result;
        }
    }
}
