using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The categories picked in the category selector, and whether the user completed the pick.
	/// </summary>
	public class CategorySelectionResult
	{
		public CategorySelectionResult(IEnumerable<IIdentifier> categoryIds, bool wasCompleted = false)
		{
			CategoryIds = (categoryIds ?? Enumerable.Empty<IIdentifier>()).ToList();
			WasCompleted = wasCompleted;
		}

		public IList<IIdentifier> CategoryIds { get; }

		public bool WasCompleted { get; }
	}
}
