/*
 * Supplies the dialog callbacks shared by the link-file commands: listing the files of a
 * classification sorted by name, free-text search restricted to one entity type's file source, the
 * file-count attribute, and reloading attributes on displayed files. Subclasses hand these methods
 * to the file dialog, which calls them as the user browses, searches or needs fresh values.
 */
namespace Desktop.Common.Files
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using Desktop.Common.Commands;
	using Domain;
	using Domain.Services.Files;
	using Frontend.Controls.WPF.ParametricItemList;
	using Frontend.Infrastructure.Notification;
	using Infrastructure.Extensions;
	using Infrastructure.ORM;
	using Infrastructure.ORM.Attribute;
	using Infrastructure.ORM.Filter;
	using Infrastructure.ORM.Property.Mapper;

	public abstract class LinkFilesCommandBase : FileCommandBase
	{
		private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
		private readonly IDbItemBuilderFactory itemMapperBuilderFactory;
		private readonly Lazy<IFileClassificationService> classificationService;

		protected LinkFilesCommandBase(Mediator scope, Lazy<IGenericFileService> genericFileService, IItemPropertyMapperFactory itemPropertyMapperFactory, IDbItemBuilderFactory itemMapperBuilderFactory, Lazy<IFileClassificationService> classificationService)
		: base(scope, genericFileService)
		{
			this.itemPropertyMapperFactory = itemPropertyMapperFactory;
			this.itemMapperBuilderFactory = itemMapperBuilderFactory;
			this.classificationService = classificationService;
		}

		protected virtual IList<FileMeta> GetFilesForClassification<TEntityType>(FileClassification fc, DbFilter filter)
		where TEntityType : ISupportFile
		{
			// Files come back sorted by Name, so the dialog lists them alphabetically whatever
			// order the service returns.
			return this.classificationService.Value.GetFilesFor<TEntityType>(fc, filter)
				.OrderBy(file => file.Name)
				.AsList();
		}

		protected virtual IList<FileMeta> SearchFiles(
			string searchTerm, 
			SortDescriptionCollection sort, 
			ICollection<AttributeDefinition> attributes, 
			Type typeToFilterBy)
		{
			var builder = this.itemMapperBuilderFactory.Get<FileMeta>();
			var sourceTypeFilter = this.GenericFileService.Value.FilterByFileSource(typeToFilterBy);
			// The two filters are joined with And, so a file must contain searchTerm in its name
			// and come from the source of typeToFilterBy; for example "pump" with Article keeps
			// only article files whose name contains "pump".
			var searchTermFilter = new DbFilterBuilder<FileMeta>()
				.Where(fileMeta => fileMeta.Name)
				.Contains(searchTerm)
				.ToFilter();
			var results = builder
				.Filter(searchTermFilter.And(sourceTypeFilter))
				.WithAttributes(attributes)
				.SortBy(sort.ToOrderByCollection())
				.Get();
			// The builder's SortBy already applies whatever sort the dialog asked for.
			return results.ToList();
		}

		protected DbSelectAttributeDefinition GetFileCountAttribute<TEntity>() where TEntity : ISupportFile
		{
			return this.classificationService.Value.GetFileCountAttribute<TEntity>();
		}

		protected void ReloadFiles<TFile>(IList<TFile> files, IEnumerable<AttributeDefinition> attributesToReload)
		where TFile : FileMeta, new()
		{
			attributesToReload = attributesToReload.AsList();
			var filesList = files.AsList();
			if (!filesList.Any())
			{
				return;
			}
			var builder = this.itemMapperBuilderFactory.Get<TFile>();
			if (!attributesToReload.Any())
			{
				attributesToReload = builder.GetDefaultAttributeDefinitions();
			}
			else
			{
				var propertyMapper = this.itemPropertyMapperFactory.Get<TFile>();
				// Each requested definition is swapped for the mapper's own definition with the
				// same StringId, so the reload uses definitions known for TFile.
				attributesToReload = attributesToReload.Select(def => propertyMapper.GetPropertyRecursiveById(def.StringId)).AsList();
			}
			builder.Reload(filesList, attributesToReload.ToList());
		}
	}
}
