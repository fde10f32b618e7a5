/*
 * Matches stored items to external elements into a sync result. The oneToMany flag is off by
 * default and is set per call.
 */
using System.Collections.Generic;

namespace Integration.Concepts
{
	public interface IMatcher<TExternalElement, TDbItem>
		where TExternalElement : Model.IExternalItem
	{
		
		SyncMatchResult<TExternalElement, TDbItem> Match(
			IEnumerable<TDbItem> galtenixItems,
			IEnumerable<TExternalElement> externalElements,
			bool oneToMany = false);
		
	}
}
