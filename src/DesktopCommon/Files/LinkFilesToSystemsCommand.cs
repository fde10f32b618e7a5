/*
 * Links the files the user picks to the currently selected systems and saves each file.
 * ExecuteCore passes the system selection to the base class's LinkFilesToEntities.
 * OnLinkFilesToEntities receives the systems and the chosen file metadata. For each file readable
 * as SystemFile, it links a FileData to every system and saves it through a persister fetched for
 * that file, using one shared progress object. One edit notification for the systems follows after
 * all files.
 */
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Domain;
using Domain.Services.Files;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Languages;
using System;
using System.Collections.Generic;

namespace Desktop.Common.Files
{
    public class LinkFilesToSystemsCommand : LinkFilesCommandBase<Domain.System>
    {
        private readonly IFilePersisterServiceFactory filePersisterFactory;
        private readonly IUserPermission userPermission;
        private readonly SimpleFileProgress fileProgress;

        public LinkFilesToSystemsCommand(Mediator scope, IFilePersisterServiceFactory filePersisterFactory,
            Lazy<IGenericFileService> genericFileService, Lazy<IFileClassificationService> classificationService,
            IUserPermission userPermission, IItemPropertyMapperFactory itemPropertyMapperFactory,
            IDbItemBuilderFactory itemMapperBuilderFactory, Lazy<ILegacyDialog> legacyDialog,
            SimpleFileProgress fileProgress)
            : base(scope, genericFileService, classificationService, legacyDialog, itemPropertyMapperFactory,
                itemMapperBuilderFactory)
        {
            this.filePersisterFactory = filePersisterFactory;
            this.userPermission = userPermission;
            this.fileProgress = fileProgress;
        }

        public override string Title => Language.GetLang("LANG_LINK_TO_FILES");

        protected override bool CanExecuteCore(object parameter)
        {
            return HaveEditableSelection(userPermission);
        }

        protected override void ExecuteCore(object parameter)
        {
            // The selection is passed on as returned, so OnLinkFilesToEntities enumerates it once
            // for each file and once more for the event.
            var res = Scope.For<Domain.System>().Selection.Get();
            LinkFilesToEntities(res);
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            // Write permission on systems is the least access this command demands.
            return new List<IStaticPermissionCheck> {new HasAtLeastWriteSystemPermission(userPermission)};
        }

        protected override void OnLinkFilesToEntities(IEnumerable<Domain.System> systems, IEnumerable<FileMeta> selectedFiles)
        {
            foreach (var selectedFileMeta in selectedFiles)
            {
                // Null entries, and files that cannot be read as SystemFile, are skipped without
                // stopping the loop.
                if (selectedFileMeta == null)
                {
                    continue;
                }

                var file = GenericFileService.Value.ReadAs<SystemFile>(selectedFileMeta);

                if (file == null)
                {
                    continue;
                }

                FileData data = new FileData(file);

                foreach (Domain.System system in systems)
                {
                    // LinkTo matches by key, so each system is linked only once per file.
                    data.LinkTo(system);
                }

                // Each file is saved as soon as it is linked to all systems, reporting through the
                // shared progress object.
                filePersisterFactory.GetFor(selectedFileMeta, data).Save(fileProgress);
            }

            // AsList turns the systems into a list for the event, which fires once after the loop
            // even if no file was saved.
            Scope.For<Domain.System>().Edit.After.Fire(systems.AsList());
        }
    }
}
