/*
 * Marks the dialog as changed and enables Save when the comment text is edited.
 */
using System.Windows;
using System.Windows.Forms;
using Torvoza.Galtenix.Classes;
using Languages;
using static h;
using XSharp;
using XSharp.Internal;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;
using VO;
namespace Torvoza.Galtenix.Windows
{
	/// <summary>
	/// The LogCommentDialogNew Edit Control Method
	/// </summary>
	public partial class LogCommentDialogNew
	{
		[ClipperCallingConvention(new[] {"oControlEvent"})]
		public override __Usual EditChange(params __Usual[] a)
		{
			// The event's Control is compared with the comment box, so edits in any other control
			// leave Save and the change flag as they are.
			if (IVarGet(__Usual.ToObject((a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL), "Control") == __Usual.op_Implicit(oCommentMLE))
			{
				this.oSavePB.Enable();
				this.lHasChanged = true;
			}
			return __Usual._NIL;
		}
	}
}
