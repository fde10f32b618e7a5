/*
 * Links files to the selection of whichever file-supporting entity type the user is working with,
 * chosen at run time instead of fixed by a type argument. ResolveRelatedFileType finds that type
 * from focus and falls back to the last type found. CanExecuteCore stores that type and checks
 * that every selected item may be edited, and ExecuteCore invokes LinkEntities for the type
 * through CallGeneric. The dialog callback then reads each chosen file as its source type, links
 * it to the entities and saves it inside an edit of those entities.
 */
namespace Desktop.Common.Files
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Desktop.Common.Commands;
	using Desktop.Common.Commands.StaticRules;
	using Domain;
	using Domain.Services.Files;
	using Frontend.Infrastructure.Notification;
	using Infrastructure;
	using Infrastructure.Extensions;
	using Infrastructure.ORM;
	using Infrastructure.ORM.Attribute;
	using Infrastructure.ORM.Property.Mapper;

	public class LinkFilesToGenericCommand : LinkFilesCommandBase
	{
		private readonly IUserPermission userPermission;
		private readonly IGenericFileTypeService genericFileTypeService;
		private readonly Lazy<IGenericFileService> genericFileService;
		private readonly IFilePersisterServiceFactory filePersisterFactory;
		private readonly Lazy<ILegacyDialog> legacyDialog;
		private readonly SimpleFileProgress fileProgress;
		/// <summary>
		/// The last type ResolveRelatedFileType gave CanExecuteCore; it is used when focus no
		/// longer points at a supported type.
		/// </summary>
		private Type lastSupportFileType;

		public LinkFilesToGenericCommand(Mediator scope, IUserPermission userPermission, IGenericFileTypeService genericFileTypeService, Lazy<IGenericFileService> genericFileService, IFilePersisterServiceFactory filePersisterFactory, Lazy<IFileClassificationService> classificationService, IItemPropertyMapperFactory itemPropertyMapperFactory, IDbItemBuilderFactory itemMapperBuilderFactory, Lazy<ILegacyDialog> legacyDialog, SimpleFileProgress fileProgress)
			: base(scope, genericFileService, itemPropertyMapperFactory, itemMapperBuilderFactory, classificationService)
		{
			this.userPermission = userPermission;
			this.genericFileTypeService = genericFileTypeService;
			this.genericFileService = genericFileService;
			this.filePersisterFactory = filePersisterFactory;
			this.legacyDialog = legacyDialog;
			this.fileProgress = fileProgress;
			this.RefreshCanExecuteWhenFocusChange();
			this.RefreshCanExecuteWhenSelectionChange<FileMeta>();
			// Selection refresh is set up once for each supported file type, in addition to the
			// focus and FileMeta selection hooks above.
			foreach (var type in this.genericFileTypeService.SupportFileTypes)
			{
				this.CallGeneric(type, x => x.RefreshCanExecuteWhenSelectionChange<DbParametricItem>());
			}
		}

		public override string Title => Languages.Language.GetLang("LANG_LINK_TO_TYPE");

		protected override bool CanExecuteCore(object parameter)
		{
			var type = this.ResolveRelatedFileType();
			if (type == null)
			{
				return false;
			}

			// remember type for next time cause when dragging from the genericStructure aka ContentStructure the focus changes
			this.lastSupportFileType = type;
			// Only selected items implementing ISupportFile count; an empty result disables the
			// command.
			var selection = this.Scope.For(type).Selection.Get().OfType<ISupportFile>().AsList();
			if (!selection.Any())
			{
				return false;
			}
			var accessCheckFunc = this.genericFileService.Value.CanEditFileFunc(type, this.userPermission);
			// The edit check is built once for the type and then applied to each item; one failing
			// item disables the command.
			return selection.All(a => accessCheckFunc(a));
		}

		protected override void ExecuteCore(object parameter)
		{
			var type = this.ResolveRelatedFileType();
			var selection = this.Scope.For(type).Selection.Get().OfType<ISupportFile>().AsList();
			this.CallGeneric(type, x => x.LinkEntities<ISupportFile>(selection));
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return new IStaticPermissionCheck[]
			{
				new HasOneOfPermission(new IStaticPermissionCheck[]
				{
					new HasAtLeastWriteSystemPermission(this.userPermission),
					new HasAtLeastLimitedRoomPermission(this.userPermission),
					new HasAtLeastLimitedEquipmentPermission(this.userPermission),
				}),
			};
		}

		/// <summary>
		/// Order matters: the directly focused type wins, then a supported type found in the
		/// focused visual hierarchy, then the remembered lastSupportFileType, which is still null
		/// if no type was ever found.
		/// </summary>
		private Type ResolveRelatedFileType()
		{
			// frists check for the currently focused type
			var type = this.Scope.Focus.GetFocusedEntityType();
			if (this.genericFileTypeService.SupportFileTypes.Contains(type))
			{
				return type;
			}
			// then check for a fitting focus in the visual hierarchy
			type = this.Scope.Focus.FindFocusedEntityType(
				(viewModelType, entityType) => this.genericFileTypeService.SupportFileTypes.Contains(entityType));
			if (type != null)
			{
				return type;
			}
			return this.lastSupportFileType;
		}

		private void LinkEntities<TEntity>(IList<ISupportFile> selection) where TEntity : class, ISupportFile
		{
			this.LinkEntitiesToFile<TEntity>(
				this.GetLinkFileTitle(typeof(TEntity)),
				selectedFiles => this.OnLinkFilesToEntities(selection, selectedFiles),
				fileClassification => this.GetFilesForClassification<TEntity>(fileClassification, this.genericFileService.Value.FilterByFileSource<TEntity>()));
			// After the dialog call, an edit is run on the selection items that are TEntity, with
			// an action that only returns true.
			this.Scope.For<TEntity>().Edit.ExecuteMany(selection.OfType<TEntity>(), x => true);
		}

		private void LinkEntitiesToFile<TEntity>(string title, Action<IEnumerable<FileMeta>> callback, Func<FileClassification, IList<FileMeta>> leavesFunc) where TEntity : ISupportFile
		{
			this.legacyDialog.Value.FileMultiple(
				title,
				callback,
				fc => leavesFunc(fc).AsList(),
				(searchTerm, sort, attributes) => this.SearchFiles(searchTerm, sort, attributes, typeof(TEntity)),
				this.GetFileCountAttribute<TEntity>(),
				this.ReloadFiles,
				multiSelect: true
			);
		}

		private void OnLinkFilesToEntities<TEntity>(IEnumerable<TEntity> entities, IEnumerable<FileMeta> selectedFiles) where TEntity : class
		{
			// Linking happens inside Edit.ExecuteMany, so the file saves run as the edit action on
			// the entity list.
			this.Scope.For<TEntity>().Edit.ExecuteMany(entities.AsList(), x => this.DoLinkFilesToEntities(x, selectedFiles));
		}

		private bool DoLinkFilesToEntities<TEntity>(IEnumerable<TEntity> entities, IEnumerable<FileMeta> selectedFiles)
		{
			foreach (var fileMeta in selectedFiles)
			{
				if (fileMeta == null)
				{
					continue;
				}
				// ReadAsSourceType picks the file class from the file's source instead of a fixed
				// class such as ArticleFile.
				var file = this.genericFileService.Value.ReadAsSourceType(fileMeta);
				if (file == null)
				{
					continue;
				}
				var data = new FileData(file);
				foreach (var item in entities)
				{
					data.LinkTo(item);
				}
				this.filePersisterFactory.GetFor(fileMeta, data).Save(this.fileProgress);
			}
			// Always true, even when every file was skipped as null or unreadable.
			return true;
		}

		private string GetLinkFileTitle(Type focusedType)
		{
			var typeTranslation = GenericFileHelpers.EntityTypeTranslated(focusedType);
			// Without a translation, the empty or null value itself is returned as the title with
			// no suffix. With a translation such as "Room", the title becomes "Room: " followed by
			// the LANG_LINK_TO_TYPE text.
			if (string.IsNullOrEmpty(typeTranslation))
			{
				return typeTranslation;
			}
			return typeTranslation + ": " + Languages.Language.GetLang("LANG_LINK_TO_TYPE");
		}
	}
}
