/*
 * Looks up the item type for a report entity name such as "rooms".
 */
using System;
using System.Collections.Generic;

namespace Domain
{
	public static class ReportEntityToTypeMapping
	{
		private static readonly Dictionary<string, Type> ReportEntityToTypeMappings = new Dictionary<string, Type>
			{
				{"items", typeof(Article)},
				{"occurrences", typeof(Occurrence)},
				{"rooms", typeof(Room)},
			};

		public static Type GetTypeForName(string reportEntityName)
		{
			// Unknown names give null. Lookup is case-sensitive, so "Rooms" also gives null.
			return ReportEntityToTypeMappings.TryGetValue(reportEntityName, out var type) ? type : null;
		}
	}
}
