/*
 * View model of the image export dialog. A caller fills the list through SetImagesToExport, the
 * user picks a target folder, and ExportCommand writes the images one after another into that
 * folder through the export service. Each image yields one success or error log entry naming the
 * image position and a label for its entity. CanExport combines the exporting flag, the list and
 * the folder, so every setter that changes one of these also announces CanExport. Preferences
 * decide whether existing files are overwritten and whether a failure stops the run.
 */
using Desktop.Common.Commands;
using Desktop.Common.Images.Exceptions;
using Desktop.Common.Images.Factories;
using Desktop.Common.Images.Services;
using Domain;
using Domain.Entities;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Services;
using Frontend.WPF.ViewModel;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;

namespace Desktop.Common.Images.Dialogs
{
    public class ImageExportDialogViewModel<TEntity, TImage> : DialogViewModel
        where TEntity : DbParametricItem, ISupportImage, new()
        where TImage : Image
    {
        /// <summary>
        /// Mutable list behind the read-only ExportableImages; only SetImagesToExport replaces its
        /// content.
        /// </summary>
        private readonly ObservableCollection<ImageOfEntity<TEntity, TImage>> exportableImages;
        private readonly ObservableCollection<ImageExportLog> logs;

        private readonly IImageFileNameFactory<TEntity, TImage> imageFileNameFactory;
        private readonly IImageExportService<TEntity, TImage> imageExportService;
        private readonly IDisplayablePropertiesProviderFactory displayablePropertiesProviderFactory;
        private readonly IMessageBoxService messageBoxService;

        private string selectedFolder;
        private bool isExporting;
        private bool hasErrors;
        /// <summary>
        /// Counts the images processed in the current run, failed ones included.
        /// </summary>
        private int numberOfImagesExported;

        public ImageExportDialogViewModel(IImageFileNameFactory<TEntity, TImage> imageFileNameFactory,
                                          IImageExportService<TEntity, TImage> imageExportService,
                                          IDisplayablePropertiesProviderFactory displayablePropertiesProviderFactory,
                                          IMessageBoxService messageBoxService,
                                          Func<ImageExportPreferencesViewModel> optionsViewModel)
        {
            this.imageFileNameFactory = imageFileNameFactory;
            this.imageExportService = imageExportService;
            this.displayablePropertiesProviderFactory = displayablePropertiesProviderFactory;
            this.messageBoxService = messageBoxService;

            SelectFolderCommand = new DelegateCommand(SelectFolder);
            ExportCommand = new AsyncDelegateCommand(ExportAsync);
            ExportPreferences = optionsViewModel();

            exportableImages = new ObservableCollection<ImageOfEntity<TEntity, TImage>>();
            ExportableImages = new ReadOnlyObservableCollection<ImageOfEntity<TEntity, TImage>>(exportableImages);
            logs = new ObservableCollection<ImageExportLog>();
            Logs = new ReadOnlyObservableCollection<ImageExportLog>(logs);
        }

        public AsyncCommand ExportCommand { get; set; }

        public ICommand SelectFolderCommand { get; }

        public ImageExportPreferencesViewModel ExportPreferences { get; }

        public ReadOnlyObservableCollection<ImageOfEntity<TEntity, TImage>> ExportableImages { get; }

        public int NumberOfImagesExported
        {
            get => numberOfImagesExported;
            set => SetProperty(ref numberOfImagesExported, value);
        }

        public ReadOnlyObservableCollection<ImageExportLog> Logs { get; }

        /// <summary>
        /// False while a run is in progress, with an empty list or with a blank folder. For
        /// example, a loaded list with no chosen folder keeps export disabled.
        /// </summary>
        public bool CanExport => !isExporting && exportableImages.Any() && !selectedFolder.IsNullOrWhiteSpace();

        public bool IsExporting
        {
            get => isExporting;
            set
            {
                SetProperty(ref isExporting, value);
                // CanExport has no backing field, so its change must be announced whenever one of
                // its inputs changes.
                Notify(nameof(CanExport));
            }
        }

        public bool HasErrors
        {
            get => hasErrors;
            set => SetProperty(ref hasErrors, value);
        }

        public string SelectedFolder
        {
            get => selectedFolder;
            set
            {
                SetProperty(ref selectedFolder, value);
                Notify(nameof(CanExport));
            }
        }

        public void SetImagesToExport(IEnumerable<ImageOfEntity<TEntity, TImage>> imagesToExport)
        {
            exportableImages.ReplaceAll(imagesToExport);
            // A new image set resets the counter so the count of an earlier run does not carry
            // over.
            NumberOfImagesExported = 0;
            Notify(nameof(CanExport));
        }

        private void SelectFolder(object parameter)
        {
            using (var folderBrowseDialog = new FolderBrowserDialog())
            {
                // Cancelling keeps the previous folder and the existing logs.
                if (folderBrowseDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                SelectedFolder = folderBrowseDialog.SelectedPath;
            }

            // Logs are cleared only after a new folder was chosen, since they refer to the
            // previous target.
            logs.Clear();
        }

        private async Task ExportAsync(object parameter, CancellationToken cancellationToken)
        {
            try
            {
                // All run state is reset before the loop, so a repeated export starts with an
                // empty log and no error flag.
                NumberOfImagesExported = 0;
                HasErrors = false;
                IsExporting = true;
                logs.Clear();

                foreach (var imageOfEntity in exportableImages)
                {
                    // Images are exported strictly one at a time, so the log order matches the
                    // list order.
                    var log = await ExportImageAsync(imageOfEntity, cancellationToken);
                    logs.Add(log);

                    // Incremented for failures too, before the stop check. A run stopped at the
                    // third of five images therefore shows three.
                    NumberOfImagesExported++;

                    if (log.IsError)
                    {
                        HasErrors = true;

                        // Without ContinueOnErrors the first failure ends the run, and that error
                        // remains the last log entry.
                        if (!ExportPreferences.ContinueOnErrors)
                        {
                            break;
                        }
                    }
                }

                ShowExportResultMessage();
            }
            catch (TaskCanceledException)
            {
                // Cancellation raised through the command's token shows a notice and closes the
                // dialog instead of showing the result summary.
                ShowOperationCancelledMessage();
                Close();
            }
            finally
            {
                // Runs after success, cancellation or any other exception, so the exporting flag
                // is cleared in every case.
                IsExporting = false;
            }
        }

        private async Task<ImageExportLog> ExportImageAsync(ImageOfEntity<TEntity, TImage> imageOfEntity, CancellationToken cancellationToken)
        {
            var filePathToExportTo = CreateFilePath(imageOfEntity);
            var overwriteOption = ExportPreferences.OverwriteExistingFiles
                ? ImageFileCreationOptions.Overwrite
                : ImageFileCreationOptions.DoNotOverwrite;

            // Only the four exception types caught below become error log entries. Any other
            // exception, TaskCanceledException included, propagates to ExportAsync.
            try
            {
                // The success log uses the path returned by the service, not the requested one.
                var exportedFilePath = await imageExportService.ExportImageAsync(imageOfEntity.Image,
                                                                                 filePathToExportTo,
                                                                                 overwriteOption,
                                                                                 cancellationToken);

                return await CreateExportSuccessLogAsync(imageOfEntity, exportedFilePath, cancellationToken);
            }
            catch (ImageDataMissingException)
            {
                // Missing image data gets a fixed localized text. The other three caught types use
                // the exception's own message.
                return await CreateExportFailedLogAsync(imageOfEntity,
                                                        Languages.Language.GetLang("LANG_IMAGE_DATA_IS_MISSING"),
                                                        cancellationToken);
            }
            catch (IOException exception)
            {
                return await CreateExportFailedLogAsync(imageOfEntity,
                                                        exception.Message,
                                                        cancellationToken);
            }
            catch (InvalidOperationException exception)
            {
                return await CreateExportFailedLogAsync(imageOfEntity,
                                                        exception.Message,
                                                        cancellationToken);
            }
            catch (UnauthorizedAccessException exception)
            {
                return await CreateExportFailedLogAsync(imageOfEntity,
                                                        exception.Message,
                                                        cancellationToken);
            }
        }

        private string CreateFilePath(ImageOfEntity<TEntity, TImage> imageOfEntity)
        {
            var fileName = imageFileNameFactory.CreateFileNameOf(imageOfEntity.Entity, imageOfEntity.Image);
            // Every file goes directly into the selected folder, under the name the factory builds
            // from entity and image.
            return Path.Combine(SelectedFolder, fileName);
        }

        private async Task<ImageExportLog> CreateExportSuccessLogAsync(ImageOfEntity<TEntity, TImage> imageOfEntity,
                                                                       string exportedFilePath,
                                                                       CancellationToken cancellationToken)
        {
            // The label lookup runs on a worker task with the token. If cancellation is requested
            // before it starts, the run ends with TaskCanceledException.
            var entityLabel = await Task.Run(() => GetLabelOfEntity(imageOfEntity.Entity), cancellationToken);

            return ImageExportLog.Success(Languages.Language.GetLang("LANG_EXPORTED_IMAGE_X_OF_X_TO_X", imageOfEntity.Image.Position, entityLabel, exportedFilePath));
        }

        private async Task<ImageExportLog> CreateExportFailedLogAsync(ImageOfEntity<TEntity, TImage> imageOfEntity,
                                                                      string errorMessage,
                                                                      CancellationToken cancellationToken)
        {
            var entityLabel = await Task.Run(() => GetLabelOfEntity(imageOfEntity.Entity), cancellationToken);

            // The message is the localized prefix with position and label, then ". ", the error
            // text and a final period.
            return ImageExportLog.Error(Languages.Language.GetLang("LANG_EXPORT_FAILED_FOR_IMAGE_X_OF_X", imageOfEntity.Image.Position, entityLabel) + ". " + errorMessage + ".");
        }

        private string GetLabelOfEntity(TEntity entity)
        {
            try
            {
                var propertiesViewModel = displayablePropertiesProviderFactory.GetFor(entity);
                // A blank label, or an InvalidOperationException from the lookup, falls back to
                // the display name mapped for TEntity.
                return propertiesViewModel.Label.IsNullOrWhiteSpace() ? NameToTypeMapping.GetNameForType<TEntity>() : propertiesViewModel.Label;
            }
            catch (InvalidOperationException)
            {
                return NameToTypeMapping.GetNameForType<TEntity>();
            }
        }

        private void ShowExportResultMessage()
        {
            // A summary appears only when the run continued past errors and at least one occurred.
            // A run stopped at its first error shows no message box. Five images with two failures
            // reports a count of 2.
            if (!ExportPreferences.ContinueOnErrors)
            {
                return;
            }

            if (!Logs.Any(l => l.IsError))
            {
                return;
            }

            messageBoxService.Inform(Languages.Language.GetLang("LANG_EXPORT_FAILED_FOR_X_IMAGES", Logs.Count(l => l.IsError)), Languages.Language.GetLang("LANG_EXPORT_FAILED"));
        }

        private void ShowOperationCancelledMessage()
        {
            var message = Languages.Language.GetLang("LANG_THE_OPERATION_WAS_CANCELLED");

            // The same localized text serves as both message and caption.
            messageBoxService.Inform(message, message);
        }
    }
}
