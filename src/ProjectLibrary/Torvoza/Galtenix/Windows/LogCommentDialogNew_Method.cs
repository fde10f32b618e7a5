/*
 * Tracks changes and saves them for the log comment dialog. Choosing an entry in the changelist
 * box enables Save and sets lHasChanged. Closing goes through QuerySave, which saves any pending
 * changes and always returns true, so only the base check can refuse the close. Save writes the
 * current comment and changelist into every stored log record, then saves each one and refreshes
 * it in the log window.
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
	public partial class LogCommentDialogNew
	{
		/// <summary>
		/// The LogCommentDialogNew Method for the EnableChangeList() method
		/// </summary>
		public virtual void EnableChangeList(bool lEnable)
		{
			if (lEnable)
			{
				this.oChangeListDesc.Show();
				this.oChangeListCB.Show();
			}
			else
			{
				this.oChangeListDesc.Hide();
				this.oChangeListCB.Hide();
			}
		}
		/// <summary>
		/// The ListBoxSelect method for the LogCommentDialogNew
		/// </summary>
		[ClipperCallingConvention(new[] {"oControlEvent"})]
		public override __Usual ListBoxSelect(params __Usual[] a)
		{
			var oEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
			base.ListBoxSelect(new __Usual[]{oEvent});
			// Only a selection in the changelist box counts as a change; other list boxes get just
			// the base handling.
			if (__Usual.op_Implicit(this.oChangeListCB) == IVarGet(__Usual.ToObject(oEvent), "Control"))
			{
				this.oSavePB.Enable();
				this.lHasChanged = true;
			}
			return __Usual._NIL;
		}
		/// <summary>
		/// The QueryClose method for the LogCommentDialogNew
		/// </summary>
		[ClipperCallingConvention(new[] {"oE"})]
		public override __Usual QueryClose(params __Usual[] a)
		{
			var oE = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
			bool lRet = (base.QueryClose(new __Usual[]{oE}));
			// The & operator evaluates both sides, so pending changes are saved even when the base
			// check refuses the close.
			lRet = (lRet & QuerySave());
			return lRet;
		}
		/// <summary>
		/// The QuerySave method for the LogCommentDialogNew
		/// </summary>
		[ClipperCallingConvention(new string[] {})]
		public virtual bool QuerySave(params __Usual[] a)
		{
			if (this.lHasChanged)
			{
				this.Save();
			}
			return true;
		}
		/// <summary>
		/// The Save method for the LogCommentDialogNew
		/// </summary>
		[ClipperCallingConvention(new string[] {})]
		public virtual __Usual Save(params __Usual[] a)
		{
			var cComment = "";
			cComment = (string)oCommentMLE.CurrentText;
			// An empty record list makes this loop do nothing. With several records, all of them
			// get the same comment.
			for (var nI = 1u; nI <= ALen(this.aLogRecords); nI++)
			{
				var oLogRecord = (Torvoza.Galtenix.Classes.LogRecordNew)(__Usual.ToObject(this.aLogRecords[(int)nI-1]));
				oLogRecord.Comment = cComment;
				// If the combo value is not a changelist object, for example when nothing is
				// chosen, the record's changelist is cleared.
				if (IsInstanceOfUsual(this.oChangeListCB.Value,(string)_changelist))
				{
					oLogRecord.ChangeList = ((Torvoza.Galtenix.Classes.Changelist)(__Usual.ToObject(this.oChangeListCB.Value)));
				}
				else
				{
					oLogRecord.ChangeList = null;
				}
				oLogRecord.Save();
				this.oLogWindow._UpdateItem(oLogRecord,_update);
			}
			this.oSavePB.Disable();
			this.lHasChanged = false;
			return __Usual._NIL;
		}
	}
}
