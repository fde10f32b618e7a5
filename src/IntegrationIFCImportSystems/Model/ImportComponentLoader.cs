/*
 * Finds database occurrences that match imported IFC objects and loads them as import components,
 * either by matching IFC global ids against the occurrence_guid table or by taking all occurrences
 * of a system. The guid-to-id map is read once, lazily, and shared by the id lookup methods. The
 * ids they return can then be passed to GetByIds, which loads those occurrences. Both loaders
 * request the classification attribute plus the type and instance attributes named by non-runtime
 * component configurations, and wrap each occurrence together with its classification value.
 */
using Domain;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.IFCImport.Systems.Model
{
    public class ImportComponentLoader : IImportComponentLoader
    {
        private readonly OccurrenceMapper occurrenceMapper;
        private readonly OccurrenceMapperBuilder occurrenceMapperBuilder;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
        private readonly DbRelationAttributeDefinition<ClassificationEntry> classificationAttributeDefinition;
        /// <summary>
        /// Maps each IFC global id to its occurrence id; it is filled on first access of Value, so
        /// rows added to occurrence_guid later are not seen by this loader instance.
        /// </summary>
        private readonly Lazy<Dictionary<string, int>> occurrenceGuids;

        /// <summary>
        /// No query runs here; the executer is only captured by the lazy map's factory.
        /// </summary>
        public ImportComponentLoader(ClassificationType classificationType, ISqlExecuter executer, OccurrenceMapper occurrenceMapper, OccurrenceMapperBuilder occurrenceMapperBuilder, IItemPropertyMapperFactory itemPropertyMapperFactory)
        {
            this.occurrenceMapper = occurrenceMapper;
            this.occurrenceMapperBuilder = occurrenceMapperBuilder;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
            // Resolves the classification of the given type through the Occurrence-to-Article
            // relation once, and reuses it both as a requested attribute and as the key for
            // reading each occurrence's classification value.
            this.classificationAttributeDefinition = itemPropertyMapperFactory.Get<Occurrence>()
                                                                      .GetRelatedMapper((Occurrence o) => o.Article)
                                                                      .GetExtraRelatedPropertyDefinition<Article, ClassificationEntry>(classificationType);
            this.occurrenceGuids = new Lazy<Dictionary<string, int>>(() =>
            {
                var result = new Dictionary<string, int>();
                var sqlResult = executer.ExecuteQuery("SELECT * FROM occurrence_guid");
                while (!sqlResult.EOF)
                {
                    // Dictionary.Add throws if the same ifc_guid appears in two rows, and that
                    // exception would surface on the first access of the map, not in the
                    // constructor.
                    result.Add(sqlResult.FieldGetStringByName("ifc_guid"), sqlResult.FieldGetIntByName("occurrence_id"));
                    sqlResult.Skip(1);
                }
                return result;
            });
        }

        /// <summary>
        /// Instances without a stored guid are skipped, and repeated ids are kept once in
        /// first-seen order; for example, instances mapping to 5, nothing and 5 give the list [5].
        /// </summary>
        public IEnumerable<int> GetExistingComponentIds(ComponentViewModel componentVM)
        {
            var componentIds = new List<int>();
            foreach (var componentInstanceVM in componentVM.ImportInstances)
            {
                int? componentId = GetExistingComponentId(componentInstanceVM.Instance);
                if (componentId.HasValue && !componentIds.Contains(componentId.Value))
                    componentIds.Add(componentId.Value);
            }
            return componentIds;
        }

        /// <summary>
        /// The first call triggers the database read; an unknown GlobalId gives null rather than
        /// throwing.
        /// </summary>
        public int? GetExistingComponentId(global::Ifc.Base.IfcClasses.IfcObject forObject)
        {
            if (occurrenceGuids.Value.ContainsKey(forObject.GlobalId))
                return occurrenceGuids.Value[forObject.GlobalId];
            return null;
        }

        public IEnumerable<IImportComponent> GetByIds(IEnumerable<int> compIds, TdbImportConfiguration tdbImportConfiguration)
        {
            var occurrencePropertyMapper = itemPropertyMapperFactory.Get<Occurrence>();
            // Each attribute id from the non-runtime configurations is resolved recursively on the
            // Occurrence mapper; ids that do not resolve become null and are dropped by
            // IgnoreNulls, so unknown ids are left out without error. The query is deferred until
            // AddRange enumerates it, and duplicate ids are not removed.
            IEnumerable<AttributeDefinition> typeAttributes = tdbImportConfiguration.ComponentConfigurations.Where(cc => !cc.IsRuntimeConfiguration).SelectMany(cc => cc.TypeAttributes.Select(ta => ta.TdbAttribute))
                       .Select((stringId) =>
                       {
                           AttributeDefinition attribute;
                           if (!occurrencePropertyMapper.TryGetPropertyRecursiveById(stringId, out attribute))
                               return null;
                           return attribute;
                       })
                       .IgnoreNulls();
            IEnumerable<AttributeDefinition> instanceAttributes = tdbImportConfiguration.ComponentConfigurations.Where(cc => !cc.IsRuntimeConfiguration).SelectMany(cc => cc.InstanceAttributes.Select(ta => ta.TdbAttribute))
                       .Select((stringId) =>
                       {
                           AttributeDefinition attribute;
                           if (!occurrencePropertyMapper.TryGetPropertyRecursiveById(stringId, out attribute))
                               return null;
                           return attribute;
                       })
                       .IgnoreNulls();

            // The classification attribute always comes first; here the guid attribute is appended
            // last so the loaded occurrences carry their IFC guid.
            var inclusiveAttributes = new List<AttributeDefinition>()
            {
                this.classificationAttributeDefinition
            };
            inclusiveAttributes.AddRange(typeAttributes);
            inclusiveAttributes.AddRange(instanceAttributes);
            inclusiveAttributes.Add(occurrenceMapper.GetGuidAttribute());
            // Only occurrences whose Id is in compIds are loaded, and ToList materializes the
            // wrapped components before returning.
            return occurrenceMapperBuilder.Filter(w => w.Where(o => o.Id).In(compIds))
                                          .WithAttributes(inclusiveAttributes)
                                          .Get()
                                          .Select(occurrence => new ImportComponent(occurrence, occurrence.GetValue(this.classificationAttributeDefinition)))
                                          .ToList();
        }

        /// <summary>
        /// Builds the same attribute list as GetByIds but without the guid attribute.
        /// </summary>
        public IEnumerable<IImportComponent> GetBySystemId(int id, TdbImportConfiguration tdbImportConfiguration)
        {
            var occurrencePropertyMapper = itemPropertyMapperFactory.Get<Occurrence>();
            IEnumerable<AttributeDefinition> typeAttributes = tdbImportConfiguration.ComponentConfigurations.Where(cc => !cc.IsRuntimeConfiguration).SelectMany(cc => cc.TypeAttributes.Select(ta => ta.TdbAttribute))
                       .Select((stringId) =>
                       {
                           AttributeDefinition attribute;
                           if (!occurrencePropertyMapper.TryGetPropertyRecursiveById(stringId, out attribute))
                               return null;
                           return attribute;
                       })
                       .IgnoreNulls();
            IEnumerable<AttributeDefinition> instanceAttributes = tdbImportConfiguration.ComponentConfigurations.Where(cc => !cc.IsRuntimeConfiguration).SelectMany(cc => cc.InstanceAttributes.Select(ta => ta.TdbAttribute))
                                                                            .Select((stringId) =>
                                                                            {
                                                                                AttributeDefinition attribute;
                                                                                if (!occurrencePropertyMapper.TryGetPropertyRecursiveById(stringId, out attribute))
                                                                                    return null;
                                                                                return attribute;
                                                                            })
                                                                            .IgnoreNulls();
            var inclusiveAttributes = new List<AttributeDefinition>()
            {
                this.classificationAttributeDefinition
            };
            inclusiveAttributes.AddRange(typeAttributes);
            inclusiveAttributes.AddRange(instanceAttributes);
            // A System carrying only this id supplies the occurrence filter. Get() runs when this
            // method is called, but the final Select is not materialized, so new ImportComponent
            // objects are created each time the result is enumerated.
            return occurrenceMapperBuilder.Filter((new Domain.System() { Id = id }).OccurrencesFilter)
                                          .WithAttributes(inclusiveAttributes)
                                          .Get()
                                          .Select(occurrence => new ImportComponent(occurrence, occurrence.GetValue(this.classificationAttributeDefinition)));
        }
    }
}
