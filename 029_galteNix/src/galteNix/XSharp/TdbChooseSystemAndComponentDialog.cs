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

        [ClipperCallingConvention(new string[] { })]
        public override __Array DoSearch([CompilerGenerated] params __Usual[] a)
        {
            Torvoza.Galtenix.Classes.TdbManager oTdb = (Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager;
            __Array result;
            // Scope "C" searches components only and "S" systems only; any other value, including
            // an empty one, searches both.
            if (oSearchScopeCB.Value == new __Usual("C"))
            {
                // The empty strings, zero and false are passed the same way in all three branches,
                // so the scopes differ only in which catalogue is searched.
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
