/*
 * Builds the occurrence attribute definition manager from a property mapper factory alone, taking
 * everything else from the current project instance. The translator reads dynamic fields through a
 * DynGuiModelProvider over the window cache provider. The OccurrenceImportAttributesFactory gets
 * the mapper, cache, executers, mapper settings, an article reader, an ArticleSwapper and a
 * responsibility provider. The current user and cache are read at construction, while the legacy
 * item builders receive lambdas that read the executer and project when invoked.
 */
using Domain;
using Domain.Services;
using Frontend.Integration.Responsibility;
using Infrastructure.ORM;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Import.OccurrenceImporter;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.ORM
{
    public class OccurrenceConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<Domain.Occurrence>
    {
        /// <summary>
        /// Get&lt;Domain.Occurrence&gt;() is called three times, once each for the base class, the
        /// import factory and the descriptor builder.
        /// </summary>
        public OccurrenceConfigurationAttributeDefinitionManager(IItemPropertyMapperFactory itemPropertyMapper)
            : base(
                new Frontend.Integration.AttributeConfiguration.OccurrenceAttributeConfigurationTranslator(
                    new Domain.DynGui.DynGuiModelProvider(ProjectBase.CurrentInstance.WindowCacheProvider)),
                itemPropertyMapper.Get<Domain.Occurrence>(),
                new OccurrenceImportAttributesFactory(
                    itemPropertyMapper.Get<Domain.Occurrence>(),
                    ProjectBase.CurrentInstance.Cache,
                    QueryLegacy.GetExecuterUI(),
                    new ImportAttributeUtils(
                        QueryLegacy.GetExecuterUI(),
                        Domain.Services.DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => ProjectBase.CurrentInstance, DbItemMapperFactory.Instance)),
                new OccurrencePropertyMapperSettings(
                    ProjectBase.CurrentInstance.Cache,
                    ProjectBase.CurrentInstance.WindowCacheProvider,
                    new Domain.ClassificationDepthHelper(QueryLegacy.GetExecuterUI())),
                new ItemPropertyMapperAttributeDescriptorBuilder<Domain.Occurrence>(itemPropertyMapper.Get<Domain.Occurrence>()),
                new DbItemMapperBuilder<Domain.Article>(),
                new ArticleSwapper(Domain.Services.DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => ProjectBase.CurrentInstance, DbItemMapperFactory.Instance)),
                new OccurrenceResponsibilityProvider(ProjectBase.CurrentInstance.CurrentUser, ProjectBase.CurrentInstance.Cache)))
        {
        }
    }
}
