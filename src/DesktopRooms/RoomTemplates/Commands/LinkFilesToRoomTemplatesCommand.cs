/*
 * Links user-chosen files to the currently selected room templates and saves each file. Execution
 * copies the selection into a list and hands it to the base class's file-linking flow, and the
 * chosen files come back through the OnLinkFilesToEntities override. Each file is read as a
 * room-template file and linked to every selected template. It is then saved through a persister
 * from the factory, and an edit event announces the changed templates. The command needs an
 * editable selection and at least write permission on rooms.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Files;
using Domain;
using Domain.Services.Files;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.ORM;
using System;
using Desktop.Common;

namespace Desktop.Rooms.RoomTemplates.Commands
{
    public class LinkFilesToRoomTemplatesCommand : LinkFilesCommandBase<RoomTemplate>
    {
        private readonly IUserPermission userPermission;
        private readonly IFilePersisterServiceFactory filePersisterFactory;
        /// <summary>
        /// One progress object, reused for the save of every file in a run.
        /// </summary>
        private readonly SimpleFileProgress fileProgress;

        public LinkFilesToRoomTemplatesCommand(Mediator scope, IUserPermission userPermission, Lazy<IGenericFileService> genericFileService, 
            IFilePersisterServiceFactory filePersisterFactory, 
            IItemPropertyMapperFactory itemPropertyMapperFactory, 
            IDbItemBuilderFactory itemMapperBuilderFactory, 
            Lazy<IFileClassificationService> classificationService, 
            Lazy<ILegacyDialog> legacyDialog,
            SimpleFileProgress fileProgress)
            : base(scope, genericFileService, classificationService, legacyDialog, itemPropertyMapperFactory, itemMapperBuilderFactory)
        {
            this.userPermission = userPermission;
            this.filePersisterFactory = filePersisterFactory;
            this.fileProgress = fileProgress;
        }

        public override string Title => Languages.Language.GetLang("LANG_LINK_TO_FILES");

        protected override bool CanExecuteCore(object parameter)
        {
            // Delegates to the base class's selection check with this user's permissions.
            return HaveEditableSelection(userPermission);
        }

        protected override void ExecuteCore(object parameter)
        {
            // ToList materializes the selection, so the linking works on the templates selected at
            // this moment.
            var items = Scope.For<RoomTemplate>().Selection.Get().ToList();
            LinkFilesToEntities(items);
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            return new List<IStaticPermissionCheck>
            {
                new HasAtLeastWriteRoomPermission(userPermission),
            };
        }

        protected override void OnLinkFilesToEntities(IEnumerable<RoomTemplate> roomTemplates, IEnumerable<FileMeta> selectedFiles)
        {
            foreach (var file in selectedFiles)
            {
                if(file == null)
                    continue;

                var data = new FileData(GenericFileService.Value.ReadAs<RoomTemplateFile>(file));
                // roomTemplates is enumerated again for every file, and once more for the event
                // after the loop.
                foreach (var roomTemplate in roomTemplates)
                {
                    // LinkTo matches by key, so a template is linked only once, even if the file
                    // already had it.
                    data.LinkTo(roomTemplate);
                }
                filePersisterFactory.GetFor(file, data).Save(fileProgress);
            }
            // Fires even when no file was saved, for example with an empty or all-null file list,
            // so listeners get the selected templates as edited either way.
            Scope.For<RoomTemplate>().Edit.After.Fire(roomTemplates.AsList());
        }
    }
}
