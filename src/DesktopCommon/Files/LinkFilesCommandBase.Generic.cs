/*
 * Gives link-file commands for one entity type a shared entry point. A subclass passes its
 * selected entities to LinkFilesToEntities, which opens the multi-select file dialog. The dialog
 * is wired with this type's classification lookup, search, file-count attribute and reload
 * callbacks. The files chosen in the dialog come back through OnLinkFilesToEntities. The entity
 * type also fixes which selection refreshes CanExecute and which selection HaveEditableSelection
 * checks.
 */
namespace Desktop.Common.Files
{
	using System;
	using System.Collections.Generic;
	using Domain;
	using Domain.Services.Files;
	using Frontend.Controls.WPF.ParametricItemList;
	using Frontend.Infrastructure.Notification;
	using Infrastructure.Extensions;
	using Infrastructure.ORM;
	using Infrastructure.ORM.Attribute;
	using Infrastructure.ORM.Property.Mapper;

	/// <summary>
	/// TEntity must be a class implementing ISupportFile so it can drive both the generic selection
	/// checks and the source-type file filter.
	/// </summary>
	public abstract class LinkFilesCommandBase<TEntity> : LinkFilesCommandBase where TEntity : class, ISupportFile
	{
		private readonly Lazy<IGenericFileService> genericFileService;
		private readonly Lazy<ILegacyDialog> legacyDialog;

		protected LinkFilesCommandBase(Mediator scope, Lazy<IGenericFileService> genericFileService, Lazy<IFileClassificationService> classificationService, Lazy<ILegacyDialog> legacyDialog, IItemPropertyMapperFactory itemPropertyMapperFactory, IDbItemBuilderFactory itemMapperBuilderFactory)
		: base(scope, genericFileService, itemPropertyMapperFactory, itemMapperBuilderFactory, classificationService)
		{
			this.genericFileService = genericFileService;
			this.legacyDialog = legacyDialog;
			this.RefreshCanExecuteWhenSelectionChange<TEntity>();
		}

		protected void LinkFilesToEntities(IEnumerable<TEntity> entities)
		{
			this.legacyDialog.Value.FileMultiple(
				this.Title,
				selectedFiles => this.OnLinkFilesToEntities(entities, selectedFiles),
				fc => this.GetFilesForClassification<TEntity>(fc, this.genericFileService.Value.FilterByFileSource<TEntity>()),
				(searchTerm, sort, attributes) => this.SearchFiles(searchTerm, sort, attributes, typeof(TEntity)),
				this.GetFileCountAttribute<TEntity>(),
				this.ReloadFiles,
				multiSelect: true
			);
		}

		protected bool HaveEditableSelection(IUserPermission userPermission)
		{
			return this.HaveEditableSelection<TEntity>(userPermission);
		}

		protected abstract void OnLinkFilesToEntities(IEnumerable<TEntity> entities, IEnumerable<FileMeta> selectedFiles);
	}
}
