/*
 * Queries systems through the mapper builder and wraps each one in a PlannedSystemContainer that
 * carries key values per discipline. LoadByKeys filters on one discipline's key attribute and
 * records only that discipline's key. FetchByExtIds filters on the system Id, loads attributes
 * from every configuration and records keys for every discipline that has both key definitions.
 * Both paths drop nulls, duplicates, empty values and values the filter attribute cannot accept,
 * and they return an empty sequence before querying when nothing is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading.Planned {
	/// <summary>
	/// A loader obtaining galtenix-owned data about systems. An item containing this data is called system container.
	/// </summary>
	public class PlannedSystemsLoader : IPlannedSystemsLoader <PlannedSystemContainer> {
		private readonly ISystemConfigProvider configProvider;
		private readonly SystemMapperBuilder builder;
		private readonly IItemPropertyMapper<Domain.System> mapper;

		public PlannedSystemsLoader(ISystemConfigProvider configProvider, SystemMapperBuilder builder, IItemPropertyMapper<Domain.System> mapper) {
			this.configProvider = configProvider;
			this.builder = builder;
			this.mapper = mapper;
		}
		
		/// <summary>
		/// Attribute definitions of systems to be loaded for a given configuration.
		/// </summary>
		protected Func<IAttributeConfigurationExtended, IEnumerable<DbAttributeDefinition>> AttributesToLoad {
			get {
				return (config) =>{
					// Default attributes are combined with the configuration's galtenix
					// attributes, excluding the one whose StringId is "parent_id_id". Union also
					// removes duplicates.
					var attributes = builder.GetDefaultAttributeDefinitions()
						.Union(config.AllGaltenixDbAttributes.Where (a=>a.StringId != "parent_id_id") );
					return attributes;
				};
			}
		}

		/// <summary>
		/// Retrieves and loads system containers by the specified system keys.
		/// </summary>
		/// <param name="keys">System keys acting as the criteria.</param>
		/// <param name="discipline">Discipline of interest.</param>
		public IEnumerable<PlannedSystemContainer> LoadByKeys(IEnumerable<ModelledSystemKey> keys, Discipline discipline) {
			string validatemsg;

			// An unsupported discipline returns nothing without fetching a configuration or
			// querying.
			if (!configProvider.SupportedDisciplines.Contains (discipline)) {
				return Enumerable.Empty<PlannedSystemContainer> ();
			}

			var config = configProvider.GetApplicableTo(discipline);
			// Nulls are removed before Distinct and before the IsEmpty check, so the key accessors
			// are never called on null.
			var ids = keys
				.IgnoreNulls ()
				.Distinct ()
				.Where (key => !key.IsEmpty)
				.ToList ();
			// Both key definitions must be present, even though only
			// GaltenixAttributeKeyDefinition is used for filtering. This is the same condition
			// FetchByExtIds uses to choose which disciplines get keys.
			if (!ids.Any () || config.KeyAttributeDefinition == null || config.GaltenixAttributeKeyDefinition == null) {
				return Enumerable.Empty<PlannedSystemContainer> ();
			}
			var dbKeyAttribute = config.GaltenixAttributeKeyDefinition;
			
			// Values the attribute cannot hold are dropped silently, and the validation message is
			// ignored. If every value is rejected, no query is issued.
			ids = ids
				.Where (id => dbKeyAttribute.CanAssignData (id.Value, out validatemsg))
				.ToList ();
			if (!ids.Any ()) {
				return Enumerable.Empty<PlannedSystemContainer> ();
			}
			var filter = DbFilter.In (dbKeyAttribute, ids.Select (id => id.Value));
			
			var systems = builder.GetItems (AttributesToLoad(config).ToList (), filter);
			// Only the requested discipline gets a key. GetKey on the resulting containers returns
			// Empty for any other discipline.
			var dbKeyAttbs = new Dictionary<Discipline, DbAttributeDefinition> { 
				{ discipline, dbKeyAttribute } 
			};

			// Select is lazy, so Convert runs each time the result is enumerated.
			return systems.Select (x=>Convert(x, dbKeyAttbs));
		}

		public IEnumerable<PlannedSystemContainer> FetchByExtIds(IEnumerable<PlannedSystemExtId> extIDs){
			string validatemsg;
			
			var ids = extIDs
				.Where (id => id != null)
				.Distinct ()
				.Where (id => !id.IsEmpty ())
				.ToList ();
			if (!ids.Any ()) {
				return Enumerable.Empty<PlannedSystemContainer> ();
			}
			// The filter uses the database property mapped to System.Id.
			var idAttribute = mapper.GetDbProperty<Domain.System, int>(o=>o.Id);
			
			ids = ids
				.Where (id => idAttribute.CanAssignData (id.Value, out validatemsg))
				.ToList ();
			if (!ids.Any ()) {
				return Enumerable.Empty<PlannedSystemContainer> ();
			}
			var filter = DbFilter.In (idAttribute, ids.Select (id => id.Value));
			// Attributes are gathered from all configurations and deduplicated, so the loaded
			// systems hold every discipline's key attribute.
			var attributes = configProvider.GetAll().Select(x=>x.Value).SelectMany (config => AttributesToLoad (config)).Distinct().ToList();
			var systems = builder.GetItems (attributes, filter);

			// Disciplines without a KeyAttributeDefinition are mapped to null and then dropped.
			var dbKeyAttbs = configProvider.GetAll().Select(x=>new{Discipline = x.Key, KeyAttb = x.Value.KeyAttributeDefinition != null ? x.Value.GaltenixAttributeKeyDefinition : null})
				.Where(x=>x.KeyAttb != null)
				.Select(x=>new {Discipline = x.Discipline, KeyAttb=x.KeyAttb})
				.ToDictionary(x=>x.Discipline, x=>x.KeyAttb);

			return systems.Select (system=>Convert(system, dbKeyAttbs));
		}

		/// <summary>
		/// For each discipline, the system's value for that discipline's attribute is read and
		/// wrapped in a PlannedSystemKey.
		/// </summary>
		private static PlannedSystemContainer Convert(Domain.System system, IDictionary<Discipline, DbAttributeDefinition> dbKeyAttbs) {
			return PlannedSystemContainer.Create (system, 
				dbKeyAttbs.Select(
					attribute=> new {
						Discipline = attribute.Key,
						KeyValue = new PlannedSystemKey (system.GetAttribute (attribute.Value).Value)
					}).ToDictionary (x=>x.Discipline, x=>x.KeyValue));
		}
	}
}
