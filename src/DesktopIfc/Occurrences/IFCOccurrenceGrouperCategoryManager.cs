/*
 * Reports no category as selected for grouping, whatever name is given.
 */
using Integration.Concepts;

namespace Desktop.Ifc.Occurrences
{
	public class IFCOccurrenceGrouperCategoryManager : IGrouperCategoryManager
	{
		public bool HasCategorySelectedForGrouping(string name)
		{
			return false;
		}
	}
}
