using System;
using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// The responsibilities the current user may give items of TItem: the stored responsibilities
    /// whose codes the user may write to, read from the item cache.
    /// </summary>
    public abstract class ResponsibilityProviderBase<TItem>
    {
        private readonly Func<IEnumerable<string>> writableResponsibilityCodes;
        private readonly IItemCache itemCache;

        protected ResponsibilityProviderBase(Func<IEnumerable<string>> writableResponsibilityCodes, IItemCache itemCache)
        {
            this.writableResponsibilityCodes = writableResponsibilityCodes ?? throw new ArgumentNullException(nameof(writableResponsibilityCodes));
            this.itemCache = itemCache ?? throw new ArgumentNullException(nameof(itemCache));
        }

        public IEnumerable<Responsibility> GetWritableResponsibilitiesForCurrentUser()
        {
            var codes = new HashSet<string>(writableResponsibilityCodes() ?? Enumerable.Empty<string>(), StringComparer.Ordinal);
            return itemCache.Items<Responsibility>().Where(responsibility => codes.Contains(responsibility.Code)).ToList();
        }
    }
}
