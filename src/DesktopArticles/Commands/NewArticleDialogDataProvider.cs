/*
 * Supplies the properties shown in the dialog for a new article, grouped for display.
 * PropertiesGroupCollection builds a main group on each read. It adds the creation scope and
 * responsibility rows only when those properties exist, price only with price permission, and a
 * status group when the settings name status types. Setting CreationScopeProperty wires an action
 * into the provider that keeps the responsibility in step with the chosen creation scope. That
 * action needs both the creation scope and the responsibility property, and the responsibility
 * property exists only when the mapper maps Responsibility.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Articles.PropertyPane.DisplayProperties;
using Desktop.Common.DisplayProperties;
using Desktop.Common.Property;
using Domain;
using Domain.Services;
using Frontend.Controls.WPF.Property;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Import.ArticleImporter;

namespace Desktop.Articles.Commands
{
	public class NewArticleDialogDataProvider : SingleItemDialogDataProvider<Article>
	{
		readonly IItemCache itemCache;
		private readonly IDisplayablePropertiesProvider provider;
		private readonly IArticleResponsibilityProvider responsibilityProvider;
		private readonly IUserPermission userPermission;
		private readonly IClassificationService classificationService;
		private readonly IItemPropertyMapper<Article> articlePropertyMapper;
		private readonly IArticleDisplayablePropertyMapperSettings mapperSettings;
		private readonly ResponsibilityProperty<Article> responsibilityProperty;

		public NewArticleDialogDataProvider(Article item, IItemCache itemCache,
			IDisplayablePropertiesProvider provider, IUserPermission userPermission,
			IClassificationService classificationService,
			IItemPropertyMapper<Article> articlePropertyMapper,
			IArticleResponsibilityProvider responsibilityProvider,
			IDbItemBuilder<Article> builder, IArticleDisplayablePropertyMapperSettings mapperSettings = null)
			: base(item, provider, builder)
		{
			this.itemCache = itemCache;
			this.provider = provider;
			this.responsibilityProvider = responsibilityProvider;
			this.userPermission = userPermission;
			this.classificationService = classificationService;
			this.articlePropertyMapper = articlePropertyMapper;
			this.mapperSettings = mapperSettings;
			// Without a mapped Responsibility attribute the field stays null, which later drops
			// both the responsibility row and the scope-change action.
			var responsibilityAttribute = articlePropertyMapper.GetProperty(x => x.Responsibility);
			if (responsibilityAttribute != null)
				responsibilityProperty = new ResponsibilityProperty<Article>(responsibilityAttribute, x => x.Responsibility, responsibilityProvider);
		}

		public ArticleCreationScopeProperty CreationScopeProperty
		{
			get { return creationScopeProperty; }
			set
			{
				creationScopeProperty = value;
				// Each assignment, including null, replaces the previous scope-change action
				// rather than adding another.
				RegisterCreationScopeChangedAction();
			}
		}

		public override IDisplayablePropertiesGroupCollection PropertiesGroupCollection
		{
			get
			{
				// The group takes its category from the Name property, so every row below appears
				// under that heading.
				var mainGroup = new DisplayablePropertiesGroup(articlePropertyMapper.GetProperty(a => a.Name).AsDisplayableAttributeDefinition().Category);
				if (CreationScopeProperty != null)
					mainGroup.AddRow(CreationScopeProperty);
				mainGroup.AddRow(articlePropertyMapper.GetProperty(x => x.Name));
				mainGroup.AddRow(articlePropertyMapper.GetProperty(x => x.BimId));
				if (userPermission.Has(Permission.ItemCanSeePrice))
				{
					mainGroup.AddRow(articlePropertyMapper.PriceAttribute());
				}
				mainGroup.AddRow(articlePropertyMapper.GetProperty(x => x.PriceReference));
				// Both properties go to one AddRow call, so they share a single row.
				mainGroup.AddRow(
					articlePropertyMapper.GetProperty(x => x.ToBeModeled),
					articlePropertyMapper.GetProperty(x => x.Ase));
				if (responsibilityProperty != null)
					mainGroup.AddRow(responsibilityProperty);
				mainGroup.AddRow(articlePropertyMapper.GetRelationAsComboBox(x => x.BudgetGroup, bg => bg.CodeAndName, itemCache.Items<BudgetGroup>(), true));
				var result = new DisplayablePropertiesGroupCollection();
				result.AddGroup(mainGroup);
				// A null settings object or an empty StatusTypes leaves the status group out.
				if (mapperSettings?.StatusTypes.Any() == true)
				{
					AddStatusGroup(result, mapperSettings.StatusTypes, articlePropertyMapper);
				}
				return result;
			}
		}

		private ArticleCreationScopeProperty creationScopeProperty;

		private void RegisterCreationScopeChangedAction()
		{
			var propertyActions = provider.PropertyActions;
			// A database-backed provider without an action list gets a new one so the action can
			// be added; any other provider with no list ends the method at the next check.
			if (propertyActions == null && provider is DbParametricItemDisplayablePropertiesProvider<Article> dbProvider)
			{
				var newActions = new List<IPropertyAction>();
				dbProvider.PropertyActions = newActions;
				propertyActions = newActions;
			}

			if (propertyActions == null)
				return;

			// The matches are copied with ToList before removal, because removing from the list
			// while enumerating it would throw; clearing them keeps at most one such action
			// registered.
			foreach (var beginIntegrationImport in propertyActions.OfType<UpdateResponsibilityOnCreationScopeChanged>().ToList())
				propertyActions.Remove(beginIntegrationImport);

			if (creationScopeProperty != null && responsibilityProperty != null)
				propertyActions.Add(new UpdateResponsibilityOnCreationScopeChanged(EditedEntity, creationScopeProperty, responsibilityProperty, responsibilityProvider));
		}
		
		private void AddStatusGroup(DisplayablePropertiesGroupCollection propertiesGroup,
			IEnumerable<ClassificationType> statusTypes, IItemPropertyMapper<Article> mapper)
		{
			var statusGroup = StatusPropertyGroupBuilder.Build(statusTypes, mapper, classificationService,
				StatusPropertyKind.Default, userPermission.Has(Permission.IsAdmin));
			// The builder may return null, in which case the collection keeps only the main group.
			if (statusGroup != null)
			{
				propertiesGroup.AddGroup(statusGroup);
			}
		}

	}
}
