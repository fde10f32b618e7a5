using System.Windows;
using System.Windows.Forms;
using Torvoza.Galtenix.Classes;
using Languages;
using static h;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;
using VO;
namespace Torvoza.Galtenix.Windows
{
	public partial class LogCommentDialogNew
	{
		/// <summary>
		/// The LogCommentDialogNew Access Method for the Changelist property
		/// </summary>
		/// <value>The property contents</value>
		public virtual Torvoza.Galtenix.Classes.Changelist Changelist
		{
			get
			{
				return ((Torvoza.Galtenix.Classes.Changelist)(__Usual.ToObject(oChangeListCB.Value)));
			}
			set
			{
				var uValue = value;
				oChangeListCB.Value = __Usual.op_Implicit(uValue);
			}
		}
		/// <summary>
		/// The LogCommentDialogNew Access Method for the Comment property
		/// </summary>
		/// <value>The property contents</value>
		public virtual string Comment
		{
			get
			{
				return (string)oCommentMLE.CurrentText;
			}
			set
			{
				oCommentMLE.CurrentText = value;
			}
		}
		/// <summary>
		/// The LogRecords property for the LogCommentDialogNew
		/// </summary>
		protected __Array aLogRecords;
		/// <summary>
		/// The LogRecords property contents
		/// </summary>
		/// <value>The property contents</value>
		public virtual XSharp.__Array LogRecords
		{
			
			// Entries that are not editable are dropped, so an empty result disables both fields
			// and clears them. Save starts disabled and the change flag cleared because freshly
			// loaded values are not a change.
			set
			{
				var uValue = value;
				this.oSavePB.Disable();
				this.lHasChanged = false;
				Torvoza.Galtenix.Classes.LogRecordNew oLogRecord;
				var oRet = new __Array();
				// X# arrays are 1-based here, so index nI maps to element nI-1 of the underlying
				// array.
				for (var nI = 1u; nI <= ALen(uValue); nI++)
				{
					oLogRecord = (Torvoza.Galtenix.Classes.LogRecordNew)(__Usual.ToObject(uValue[(int)nI-1]));
					if (oLogRecord.Editable)
					{
						AAdd(oRet, oLogRecord);
					}
				}
				this.aLogRecords = oRet;
				// With exactly one entry its current comment and change list are shown. With
				// several, the fields are not filled, so saving writes the typed values to every
				// entry.
				if (ALen(this.aLogRecords) == 1)
				{
					this.oSavePB.Caption = Language.GetLang("LANG_SAVE");
					this.oChangeListCB.Enable();
					oLogRecord = (Torvoza.Galtenix.Classes.LogRecordNew)(__Usual.ToObject(this.aLogRecords[0]));
					this.oCommentMLE.Enable();
					this.oCommentMLE.CurrentText = oLogRecord.Comment;
					this.oChangeListCB.TextValue = oLogRecord.ChangelistName;
				}
				else
				{
					if (ALen(this.aLogRecords) > 1)
					{
						this.oChangeListCB.Enable();
						this.oCommentMLE.Enable();
						this.oSavePB.Caption = Language.GetLang("LANG_SAVE_ALL");
						this.oCommentMLE.CurrentText = "";
						this.oChangeListCB.TextValue = "";
						// Returning here skips the disable step below, which is meant only for
						// an empty list.
						return;
					}
					this.oChangeListCB.Disable();
					this.oCommentMLE.Disable();
					this.oCommentMLE.CurrentText = "";
					this.oChangeListCB.TextValue = "";
				}
			}
		}
	}
}
