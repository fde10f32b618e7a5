using System.Collections.Generic;
using Domain.DynGui;

namespace Domain
{
	/// <summary>
	/// Exposes the cached owner and priority items to the occurrence property mapper of the
	/// project's occurrences.
	/// </summary>
	public class OccurrencePropertyMapperSettings : IOccurrencePropertyMapperSettings
	{
		private readonly IItemCache itemCache;

		public OccurrencePropertyMapperSettings(IItemCache itemCache, IWindowCacheProvider windowCacheProvider, ClassificationDepthHelper classificationDepthHelper)
		{
			this.itemCache = itemCache;
		}

		public IEnumerable<OccurrenceOwner> OccurrenceOwners => this.itemCache.Items<OccurrenceOwner>();

		public IEnumerable<OccurrencePriority> OccurrencePriorities => this.itemCache.Items<OccurrencePriority>();
	}
}
