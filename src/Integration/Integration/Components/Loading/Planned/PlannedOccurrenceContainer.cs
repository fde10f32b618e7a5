/*
 * Wraps a domain Occurrence together with the identifiers read from it: external ids for the
 * occurrence, its article, its room and its primary system, plus a key taken from a chosen
 * database attribute, the label and the quantity. Create is the way to build one from outside the
 * assembly, since the constructor is internal. All values are fixed at construction except the
 * system membership list, which can be set later.
 */
using System;
using System.Collections.Generic;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Components.Concepts;

#pragma warning disable CS1591

namespace Integration.Concepts.Components.Loading.Planned {
	public class PlannedOccurrenceContainer : IPlannedOccurrenceContainer {
		internal PlannedOccurrenceContainer(
			Occurrence native,
			PlannedOccurrenceExtId extId,
			PlannedArticleExtId articleExtId,
			PlannedRoomExtId roomExtId,
			PlannedSystemExtId systemExtId,
			PlannedOccurrenceKey key,
			string description,
			int quantity
		) {
			Native = native;
			ExtID = extId;
			ArticleExtId = articleExtId;
			RoomExtId = roomExtId;
			SystemExtId = systemExtId;
			Key = key;
			Description = description;
			Quantity = quantity;

			// UniqueId comes from the same native.Id that Create also converts to the ExtID, so
			// both end up as the same string.
			UniqueId = Convert.ToString(native.Id);
		}

		public Occurrence Native { get; }

		public PlannedOccurrenceExtId ExtID { get; }

		public PlannedArticleExtId ArticleExtId { get; }
		public PlannedRoomExtId RoomExtId { get; }
		public PlannedSystemExtId SystemExtId { get; }

		public IEnumerable<Tuple<PlannedSystemExtId, bool>> NullOrMemberOfSystemExtIds {
			get => nullOrMemberOfSystemExtIds;
			// A null sequence is kept as null through the null-conditional call; anything else is
			// stored in list form from AsList.
			set => nullOrMemberOfSystemExtIds = value?.AsList();
		}

		private IList<Tuple<PlannedSystemExtId, bool>> nullOrMemberOfSystemExtIds;

		public PlannedOccurrenceKey Key { get; }

		public string Description { get; }

		public int Quantity { get; }

		public string UniqueId { get; }

		/// <summary>
		/// The key is the Value of the attribute that GetAttribute returns for dbKeyAttribute; if
		/// that attribute is not an Attribute&lt;DbAttributeDefinition&gt;, the explicit cast
		/// throws InvalidCastException.
		/// </summary>
		public static PlannedOccurrenceContainer Create(Occurrence occurrence, DbAttributeDefinition dbKeyAttribute) {
			return new PlannedOccurrenceContainer(
				occurrence,
				(PlannedOccurrenceExtId)Convert.ToString(occurrence.Id),
				(PlannedArticleExtId)occurrence.ArticleId,
				(PlannedRoomExtId)occurrence.RoomId,
				(PlannedSystemExtId)occurrence.PrimarySystemId,
				new PlannedOccurrenceKey((object)((Attribute<DbAttributeDefinition>)occurrence.GetAttribute(dbKeyAttribute)).Value),
				occurrence.Label,
				occurrence.Quantity
			);
		}

	}
}
