/*
 * A chooser dialog limited to systems. DoSearch passes the entered number and name and the
 * editable-only flag to TdbManager.SearchSystems, leaving the other filters empty or zero.
 */
using System.Runtime.CompilerServices;
using System.Resources;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;


namespace galteNix
{
    public class TdbChooseSystemDialog : TdbAbstractChooseComponentOrSystemDialog
    {
        /// <summary>
        /// Both constructors pass the owner and project straight on; the Clipper form reads args[0]
        /// and args[1], so it needs at least two arguments.
        /// </summary>
        public TdbChooseSystemDialog(object oOwner, object oProject) : base(oOwner, oProject)
        {
        }

        /// <summary>The Clipper form: {oOwner, oProject}.</summary>
        public TdbChooseSystemDialog(params __Usual[] args) : base(args[0], args[1])
        {
        }

        [ClipperCallingConvention(new string[] { })]
        public override __Array DoSearch([CompilerGenerated] params __Usual[] a)
        {
            return ((Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager).SearchSystems((string)oSearchNumberSLE.CurrentText, (string)oSearchNameSLE.CurrentText, "", "", 0u, this.lSearchOnlyEditable, false);
        }
    }
}
