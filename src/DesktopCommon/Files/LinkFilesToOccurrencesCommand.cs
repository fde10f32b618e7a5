/*
 * Links files chosen in the file dialog to the selected occurrences. The command is only available
 * while Occurrence is the focused entity type and the selection is editable, and its minimum
 * permission is the injected limited equipment check. Picked files are read as OccurrenceFile,
 * linked to each occurrence and saved one by one, and one occurrence edit event follows.
 */
namespace Desktop.Common.Files
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Desktop.Common.Commands;
	using Domain;
	using Domain.Services.Files;
	using Frontend.Infrastructure.Notification;
	using Infrastructure.Extensions;
	using Infrastructure.ORM;
	using Infrastructure.ORM.Attribute;
	using Infrastructure.ORM.Property.Mapper;

	public class LinkFilesToOccurrencesCommand : LinkFilesCommandBase<Occurrence>
	{
		private readonly IUserPermission userPermission;
		private readonly IFilePersisterServiceFactory filePersisterFactory;
		private readonly Desktop.Common.Commands.StaticRules.HasAtLeastLimitedEquipmentPermission atLeastLimitedEquipmentPermission;
		private readonly SimpleFileProgress fileProgress;

		public LinkFilesToOccurrencesCommand(Mediator scope, IUserPermission userPermission, IFilePersisterServiceFactory filePersisterFactory, Lazy<IGenericFileService> genericFileService, Lazy<IFileClassificationService> classificationService, IItemPropertyMapperFactory itemPropertyMapperFactory, IDbItemBuilderFactory itemMapperBuilderFactory, Lazy<ILegacyDialog> legacyDialog, Desktop.Common.Commands.StaticRules.HasAtLeastLimitedEquipmentPermission atLeastLimitedEquipmentPermission, SimpleFileProgress fileProgress)
			: base(scope, genericFileService, classificationService, legacyDialog, itemPropertyMapperFactory, itemMapperBuilderFactory)
		{
			this.userPermission = userPermission;
			this.filePersisterFactory = filePersisterFactory;
			this.atLeastLimitedEquipmentPermission = atLeastLimitedEquipmentPermission;
			this.fileProgress = fileProgress;
			// Focus changes must re-evaluate CanExecute because CanExecuteCore depends on the
			// focused type.
			this.RefreshCanExecuteWhenFocusChange();
		}

		public override string Title => Languages.Language.GetLang("LANG_LINK_TO_FILES");

		protected override bool CanExecuteCore(object parameter)
		{
			// Checked before the selection so that selected occurrences do not enable the command
			// while another type has focus.
			if (this.Scope.Focus.GetFocusedEntityType() != typeof(Occurrence))
			{
				return false;
			}
			return this.HaveEditableSelection(this.userPermission);
		}

		protected override void ExecuteCore(object parameter)
		{
			var occurrences = this.Scope.For<Occurrence>().Selection.Get();
			this.LinkFilesToEntities(occurrences);
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return new List<IStaticPermissionCheck>
			{
				this.atLeastLimitedEquipmentPermission,
			};
		}

		protected override void OnLinkFilesToEntities(IEnumerable<Occurrence> occurrences, IEnumerable<FileMeta> selectedFiles)
		{
			foreach (var fileMeta in selectedFiles)
			{
				if (fileMeta == null)
				{
					continue;
				}
				// Files that are null or cannot be read as OccurrenceFile are skipped without
				// notice; the rest are still saved.
				var file = this.GenericFileService.Value.ReadAs<OccurrenceFile>(fileMeta);
				if (file == null)
				{
					continue;
				}
				var data = new FileData(file);
				// The occurrences sequence is enumerated again for every file, and once more for
				// the event below.
				foreach (var occurrence in occurrences)
				{
					data.LinkTo(occurrence);
				}
				this.filePersisterFactory.GetFor(fileMeta, data).Save(this.fileProgress);
			}
			// A list copy is sent with the edit event after the loop, even when no file was
			// linked.
			this.Scope.For<Occurrence>().Edit.After.Fire(occurrences.ToList());
		}
	}
}
