/*
 * Reports a single count, chosen by IsImporting, which should be set before ShowMessages. If it is
 * never set, it is false and the update message is shown. Errors or warnings go to the base class,
 * which shows the warning dialog.
 */
using XSharp;
using XSharp.Internal;

namespace Torvoza.Galtenix.Classes
{
	public class ImportOrUpdateMessageLogger : ImportAndUpdateMsgLogger
	{
		private string cImportMessage;
		private string cUpdateMessage;
		private bool lIsImporting;
		public virtual bool IsImporting
		{
			set
			{
				lIsImporting = value;
			}
		}

		public ImportOrUpdateMessageLogger(string cImportMessage, string cUpdateMessage)
		{
			this.cImportMessage = this.cImportMessage ?? "";
			this.cUpdateMessage = this.cUpdateMessage ?? "";
			this.cImportMessage = cImportMessage;
			this.cUpdateMessage = cUpdateMessage;
		}
		public override void ShowMessages(VO.Window oOwner, string cCaption, string cGeneralMessage)
		{
			if (NoErrors > 0 || NoWarnings > 0)
			{
				base.ShowMessages(oOwner, cCaption, cGeneralMessage);
			}
			else if (lIsImporting)
			{
				// Merges the import message with the imported-row count only. The updated count is
				// not shown here.
				VO.InfoBox tmpVar = new VO.InfoBox(oOwner, cCaption, Library_XSharp.Functions.StringMerge(cImportMessage, nImportedRows));
				tmpVar.Show();
			}
			else
			{
				VO.InfoBox tmpVar2 = new VO.InfoBox(oOwner, cCaption, Library_XSharp.Functions.StringMerge(cUpdateMessage, nUpdatedRows));
				tmpVar2.Show();
			}
		}
	}
}
