using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Ifc.Base.IfcClasses;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// The project's systems that carry the GlobalId of a model system (an earlier import stamped
	/// it), read once on the first lookup with their entry of the system classification type.
	/// </summary>
	public class ExistingSystemCacheManager : IExistingSystemCacheManager
	{
		private readonly DbRelationAttributeDefinition<ClassificationEntry> classificationAttributeDefinition;
		private readonly Lazy<Dictionary<string, Domain.System>> systemsByGuid;

		public ExistingSystemCacheManager(ClassificationType systemClassificationType, SystemMapperBuilder systemMapperBuilder, IItemPropertyMapper<Domain.System> systemPropertyMapper)
		{
			classificationAttributeDefinition = systemPropertyMapper.GetExtraRelatedPropertyDefinition<ClassificationEntry>(systemClassificationType);
			systemsByGuid = new Lazy<Dictionary<string, Domain.System>>(() => systemMapperBuilder
				.Filter(new DbFilter("guid IS NOT NULL"))
				.WithAttribute(classificationAttributeDefinition)
				.Get()
				.GroupBy(system => system.Guid, StringComparer.Ordinal)
				.ToDictionary(group => group.Key, group => group.First(), StringComparer.Ordinal));
		}

		public Domain.System GetSystemForIfcSystem(IfcSystem ifcSystem)
		{
			string guid = ifcSystem?.GlobalId;
			if (string.IsNullOrEmpty(guid)) return null;
			return systemsByGuid.Value.TryGetValue(guid, out var system) ? system : null;
		}

		public ClassificationEntry GetSystemClassificationForSystem(Domain.System system)
		{
			return system == null ? null : (ClassificationEntry)system.GetValue(classificationAttributeDefinition);
		}
	}
}
