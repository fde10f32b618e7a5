/*
 * Supplies occurrence owners and priorities from the item cache. Each property read asks the cache
 * again, so no copy is kept here.
 */
using System.Collections.Generic;

namespace Domain
{
	public class TemplateOccurrencePropertyMapperSettings : ITemplateOccurrencePropertyMapperSettings
	{
		private readonly IItemCache itemCache;

		public TemplateOccurrencePropertyMapperSettings(IItemCache itemCache)
		{
			this.itemCache = itemCache;
		}

		public IEnumerable<OccurrenceOwner> OccurrenceOwners => this.itemCache.Items<OccurrenceOwner>();

		public IEnumerable<OccurrencePriority> OccurrencePriorities => this.itemCache.Items<OccurrencePriority>();
	}
}
