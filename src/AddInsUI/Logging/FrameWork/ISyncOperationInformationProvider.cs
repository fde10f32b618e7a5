/*
 * Declares a contract for any source that produces sync log entries on request.
 */
namespace AddIns.UI.Logging.FrameWork
{
	using System.Collections.Generic;

	public interface ISyncOperationInformationProvider
	{
		IEnumerable<ISyncLogEntry> CreateInformationEntries();
	}
}
