/*
 * Counts imported and updated rows separately, and AffectedRows reports their sum. If errors or
 * warnings were logged, ShowMessages shows the warning dialog instead of the counts.
 */
using System;
using XSharp;
using XSharp.Internal;

namespace Torvoza.Galtenix.Classes
{
	public class ImportAndUpdateMsgLogger : MsgLoggerShowsMessagesBase
	{
		protected string cShowMessage;
		protected Int32 nImportedRows;
		protected Int32 nUpdatedRows;
		// BOTH IMPORTED and UPATED ROWS ARE COUNTED TO SHOW THE NUMBER OF ROWS THAT HAVE BEEN AFFECTED
		public override int AffectedRows
		{
			get
			{
				return nImportedRows + nUpdatedRows;
			}
		}
		public ImportAndUpdateMsgLogger()
		{
			cShowMessage = cShowMessage ?? "";
			nImportedRows = 0;
			nUpdatedRows = 0;
		}

		public ImportAndUpdateMsgLogger(string cShowMessage)
		{
			this.cShowMessage = this.cShowMessage ?? "";
			this.cShowMessage = cShowMessage;
			nImportedRows = 0;
			nUpdatedRows = 0;
		}
		public virtual void IncreaseImportedRows(int nVal)
		{
			nImportedRows += nVal;
		}
		public virtual void IncreaseUpdatedRows(int nVal)
		{
			nUpdatedRows += nVal;
		}
		public override void ShowMessages(VO.Window oOwner, string cCaption, string cGeneralMessage)
		{
			if (NoErrors > 0 || NoWarnings > 0)
			{
				ShowWarningDialog(oOwner, cCaption, cGeneralMessage);
				return;
			}
			// cShowMessage is a string.Format pattern, with imported rows as {0} and updated rows
			// as {1}. For example, "Imported {0}, updated {1}" with 5 and 2 gives "Imported 5,
			// updated 2". The parameterless constructor leaves the message empty.
			VO.InfoBox tmpVar = new VO.InfoBox(oOwner, cCaption, string.Format(cShowMessage, nImportedRows, nUpdatedRows));
			tmpVar.Show();
		}
	}
}
