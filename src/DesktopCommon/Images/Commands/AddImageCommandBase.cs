/*
 * Lets the user pick image files and attaches each file to every selected entity of the currently
 * focused entity type, using that type's upload service. Whether the command can run is
 * re-evaluated on selection and focus changes. It also needs at least limited equipment
 * permission, from its minimum permission list. An oversized file cancels the whole selection
 * before any upload. Files that did not reach every entity are listed in one error message
 * afterwards.
 */
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Images.Services;
using Domain;
using Domain.Entities;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace Desktop.Common.Images.Commands
{
    public class AddImageCommandBase : ImageCommandBase
    {
        /// <summary>
        /// 30 * 1024 * 1024 = 31,457,280 bytes. A single file strictly larger than this rejects the
        /// whole selection.
        /// </summary>
        private const int FilesizeThreshold = 30 * 1024 * 1024; // 30MB

        private readonly IUserPermission userPermission;
        private readonly ISqlExecuter sqlExecuter;
        private readonly IMessageBoxService messageBoxService;

        public AddImageCommandBase(Mediator scope, IUserPermission userPermission, ISqlExecuter sqlExecuter, IMessageBoxService messageBoxService, IImageUploadServiceResolver imageServiceResolver, IUserPreferenceService userPreferenceService, IDbItemBuilderFactory dbItemMapperBuilderFactory)
            : base(scope, imageServiceResolver, dbItemMapperBuilderFactory, userPreferenceService, userPermission)
        {
            this.userPermission = userPermission;
            this.sqlExecuter = sqlExecuter;
            this.messageBoxService = messageBoxService;

            Title = Languages.Language.GetLang("LANG_UPLOAD_IMAGES");

            // Each registration re-runs CanExecuteCore when the selection of that entity type
            // changes. A type left out here would leave the enabled state stale for it.
            this.RefreshCanExecuteWhenSelectionChange<Article>();
            this.RefreshCanExecuteWhenSelectionChange<Occurrence>();
            this.RefreshCanExecuteWhenSelectionChange<TemplateOccurrence>();
            this.RefreshCanExecuteWhenSelectionChange<Product>();
            this.RefreshCanExecuteWhenSelectionChange<Domain.Room>();
            this.RefreshCanExecuteWhenSelectionChange<RoomTemplate>();
            this.RefreshCanExecuteWhenSelectionChange<RoomLevel>();
            this.RefreshCanExecuteWhenSelectionChange<ProjectEntity>();
            RefreshCanExecuteWhenFocusChange();
        }

        public override string Title { get; }

        protected override bool CanExecuteCore(object parameter)
        {
            return CanManipulateImageForSelectionOfFocusedEntityType();
        }

        protected override void ExecuteCore(object parameter)
        {
            var imageService = GetImageUploadServiceOfFocusedEntityType();
            var selectedEntities = GetSelectedEntitiesOfFocusedEntityType().AsList();
            SelectAndAddImagesToEntities(selectedEntities, imageService);
        }

        protected void SelectAndAddImagesToEntities(IEnumerable<ISupportImage> entities, IImageUploadService imageService)
        {
            // Stays empty when the file dialog is cancelled or a file is too big, so no error
            // message appears in those cases.
            var remainingFiles = new List<string>();

            SelectFiles(fileNames =>
            {
                remainingFiles = fileNames.ToList();

                fileNames.ForEach(fileName =>
                {
                    // Counted per file. A file leaves remainingFiles only once the upload callback
                    // has fired for every entity. For example, with three entities and two
                    // callbacks the file stays listed as failed.
                    var uploadedCount = 0;
                    entities.ForEach(entity =>
                    {
                        imageService.UploadNewImage(fileName, entity, image =>
                        {
                            Scope.For<Image>().Add.FireAfter(image);
                            Scope.For<Image>().Selection.Set(image);
                            if (++uploadedCount == entities.Count())
                            {
                                remainingFiles.Remove(fileName);
                            }
                        }, sqlExecuter);
                    });
                });
            });

            // If there was an error importing one or more images
            if (remainingFiles.Any())
            {
                // The check runs as soon as SelectFiles returns, so it only reflects callbacks the
                // upload service has invoked by then.
                messageBoxService.Show(
                    Languages.Language.GetLang("LANG_IMAGE_UPLOAD_FAILED").FormatWith(string.Join(Environment.NewLine, remainingFiles)),
                    Languages.Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            return new List<IStaticPermissionCheck>
            {
                new HasAtLeastLimitedEquipmentPermission(userPermission)
            };
        }

        private void SelectFiles(Action<List<string>> onFileNamesSelected)
        {
            using (var openFileDialog = new OpenFileDialog
            {
                Filter = @"Image files|*.JPG;*.JPEG;*.GIF;*.BMP;*.TIFF;*.TIF;*.PNG",
                Multiselect = true
            })
            {
                // Cancelling returns without calling the callback, so nothing is uploaded.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // Only the first oversized file is reported, because the method returns after its
                // message. None of the selected files is uploaded then, the small ones included.
                foreach (var selectedFile in openFileDialog.FileNames.Where(fileName => new FileInfo(fileName).Length > FilesizeThreshold))
                {
                    messageBoxService.Show(Languages.Language.GetLang("LANG_IMAGE_FILE_TOO_BIG").FormatWith(selectedFile), Languages.Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                onFileNamesSelected(openFileDialog.FileNames.ToList());
            }
        }
    }
}
