/*
 * Wraps one loaded Domain.System together with its external ID, an optional reference to its
 * system component, its description and one PlannedSystemKey per discipline. The per-discipline
 * keys come from the caller, and GetKey falls back to PlannedSystemKey.Empty for any discipline
 * without an entry.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Planned {
	public class PlannedSystemContainer : IPlannedSystemContainer {
		private readonly Dictionary<Discipline, PlannedSystemKey> keys;
		
		internal PlannedSystemContainer(Domain.System system, Dictionary<Discipline, PlannedSystemKey> keys) {
			Native = system;
			this.keys = keys;

			ExtID = system.Id;
			// When the system has a component, its Id is stored as a string inside Maybe. For
			// example, Id 7 becomes "7". A null component becomes Maybe.Nothing instead.
			SystemComponent = system.SystemComponent != null
				? new Maybe<PlannedOccurrenceExtId> (new PlannedOccurrenceExtId {
					Value = Convert.ToString (system.SystemComponent.Id)
				})
				: Maybe<PlannedOccurrenceExtId>.Nothing;
			Description = system.NumberAndName;
		}
		
		public Domain.System Native {
			get;
		}
		
		public PlannedSystemExtId ExtID { get; }
		
		public Maybe<PlannedOccurrenceExtId> SystemComponent { get; }

		public string Description { get; }
		
		/// <summary>
		/// Creates the container.
		/// </summary>
		public static PlannedSystemContainer Create(Domain.System system, Dictionary<Discipline, PlannedSystemKey> keys) {
			return new PlannedSystemContainer (system, keys);
		}

		/// <summary>
		/// ContainsKey is checked first, so a missing discipline returns Empty rather than throwing
		/// KeyNotFoundException.
		/// </summary>
		public PlannedSystemKey GetKey(Discipline discipline) {
			if (!keys.ContainsKey (discipline)) {
				return PlannedSystemKey.Empty;
			}
			return keys[discipline];
		}
	}
}
