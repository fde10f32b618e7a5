using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Syncing;
using Integration.Ifc.Articles;
using Integration.Ifc.Room;

namespace Integration.Ifc.Occurrences
{
    /// <summary>
    /// The occurrences of the IFC data source: the model's elements, matched with the database's
    /// occurrences by the key of the occurrence configuration in use.
    /// </summary>
    public class IfcOccurrenceHandler : IfcObjectHandler<Domain.Occurrence, IExternalOccurrence>, IExternalOccurrenceHandler
    {
        public IfcOccurrenceHandler(IIfcConfigurationProvider configurationProvider, IfcExternalOccurrenceAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
            : base(configurationProvider, attributeManager, getStore, matchFactory)
        {
        }

        public override IAttributeConfiguration AttributeConfiguration => ConfigurationProvider.GetCurrentOccurrenceAttributeConfiguration();

        public override IEnumerable<IExternalOccurrence> GetExternalItems()
        {
            return GetStore().GetAllWithSubtypes<IfcElement>().Select(element => new IfcInstance(element)).ToList();
        }
    
        /// <summary>
        /// The elements the model article stands for, grouped by the space they are contained in
        /// (one group for those in no space).
        /// </summary>
        public IEnumerable<IInstanceGroupedForType> GetExternalOccurrencesFor(IExternalArticle externalArticle)
        {
            var ids = new HashSet<string>(((IfcArticle)externalArticle).Ids);
            return GetStore().GetAllWithSubtypes<IfcElement>()
                .Where(element => ids.Contains((string)element.GlobalId))
                .GroupBy(SpaceOf)
                .Select(g => new InstanceGroupedForType(externalArticle, g.Key == null ? null : new IfcRoom(g.Key), g.Select(e => (IExternalOccurrence)new IfcInstance(e))))
                .ToList();
        }

        /// <summary>
        /// The elements contained in the model room, grouped by the model article they belong to;
        /// elements of no article are left out.
        /// </summary>
        public IEnumerable<IInstanceGroupedForType> GetExternalOccurrencesFor(IExternalRoom externalRoom)
        {
            var space = (IfcSpatialElement)((IfcRoom)externalRoom).IfcObject;
            var elements = (space.ContainsElements ?? Enumerable.Empty<IfcRelContainedInSpatialStructure>())
                .SelectMany(r => r.RelatedElements ?? Enumerable.Empty<IfcProduct>())
                .OfType<IfcElement>()
                .ToList();
            var articles = GetIfcArticlesStrategy.Create(GetStore, new ArticleConfig(ConfigurationProvider.GetCurrentArticleAttributeConfiguration())).GetExternalItems().Cast<IfcArticle>();
            return articles
                .Select(article => new { article, ids = new HashSet<string>(article.Ids) })
                .Select(a => new InstanceGroupedForType(a.article, externalRoom, elements.Where(e => a.ids.Contains((string)e.GlobalId)).Select(e => (IExternalOccurrence)new IfcInstance(e))))
                .Where(g => g.Instances.Any())
                .ToList();
        }

        private static IfcSpace SpaceOf(IfcElement element)
        {
            return (element.ContainedInStructure ?? Enumerable.Empty<IfcRelContainedInSpatialStructure>())
                .Select(r => r.RelatingStructure)
                .OfType<IfcSpace>()
                .FirstOrDefault();
        }
    }
}
