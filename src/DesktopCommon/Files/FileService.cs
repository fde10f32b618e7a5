/*
 * Runs the desktop file workflows: adding one or many files, replacing a file's content, opening,
 * downloading and preparing files for saving. Long transfers go through a FileProgressDialog that
 * is set up with a work delegate, a completion delegate and a total byte size, and is then shown.
 * Adding a single file goes through the request dialog, while several files are saved in a loop
 * that marshals entity preparation and add events to the UI thread. The last folder chosen for a
 * multi-file download is kept in a static field shared by all instances.
 */
#region Using Directives

using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Domain;
using Domain.Services.Files;
using Frontend.Controls.WPF;
using Frontend.Infrastructure;
using Infrastructure;
using Infrastructure.Extensions;
using Languages;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

#endregion

namespace Desktop.Common.Files
{
    class FileService : IFileService
    {
        /// <summary>
        /// Shared across instances and starting at the user's documents folder; the folder chooser
        /// in DownloadFiles both reads it and updates it.
        /// </summary>
        private static string lastFileDownloadFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        private readonly GetMainWindow _getMainWindow;
        private readonly IFilePersisterServiceFactory _persisterServiceFactory;
        private readonly IGenericFileService _genericFileService;
        private readonly Infrastructure.ORM.IDbItemBuilderFactory _itemBuilderFactory;
        private readonly IErrorPresenter _errorPresenter;
        private readonly IPerspectiveModule _module;
        private readonly Frontend.Infrastructure.Documents.IDownloadService _downloadService;

        public FileService(GetMainWindow getMainWindow, IFilePersisterServiceFactory persisterServiceFactory,
            IGenericFileService genericFileService, Infrastructure.ORM.IDbItemBuilderFactory itemBuilderFactory,
            IErrorPresenter errorPresenter, IPerspectiveModule module, Frontend.Infrastructure.Documents.IDownloadService downloadService)
        {
            _getMainWindow = getMainWindow;
            _persisterServiceFactory = persisterServiceFactory;
            _genericFileService = genericFileService;
            _itemBuilderFactory = itemBuilderFactory;
            _errorPresenter = errorPresenter;
            _module = module;
            _downloadService = downloadService;
        }

        /// <summary>
        /// Returns the single-file dialog's result for one file, true after showing the progress
        /// dialog for several, and false for an empty collection.
        /// </summary>
        public bool AddFiles(IReadOnlyCollection<FileMeta> files, Frontend.Infrastructure.Notification.Mediator scope)
        {
            // Update file size from the file at the temp location
            foreach (var file in files)
            {
                // Each TempPath must name an existing file, since FileInfo.Length throws
                // otherwise; sizes are refreshed before branching, so both the single and the
                // multi-file path use the temp file's actual length.
                var fileInfo = new System.IO.FileInfo(file.TempPath);
                file.Size = (int)fileInfo.Length;
            }

            var filesCount = files.Count;
            if (filesCount == 1)
            {
                return AddFile(files.First(), scope);
            }

            if (filesCount > 1)
            {
                var marshal = new Frontend.WPF.Utils.UiThreadMarshaller();
                // Summed as long so the total stays correct when the int sizes together exceed int
                // range; e.g. three files of 1,000,000,000 bytes give 3,000,000,000.
                var totalSize = files.Sum(file => (long)file.Size);

                var fileProgress = new FileProgressDialog(_getMainWindow());
                // The work delegate saves every file; the completion delegate then opens the file
                // panel, clears the contextual selection and focuses the panel.
                fileProgress.SetUpDialogWith(() => AddManyFiles(files, scope, fileProgress, marshal),
                                                      () =>
                                                      {
                                                          _module.Views.Show(typeof(FilePanelViewModel));
                                                          scope.For<FileWithContext>().Selection.Clear();
                                                          scope.Focus.Set<FilePanelViewModel>();
                                                      },
                                                      totalSize);

                fileProgress.Show();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces the stored content of an existing file with one picked from disk, keeping its
        /// extension and raising both revision counters before a save tracked by a progress dialog.
        /// </summary>
        public void ReplaceFile(FileMeta selectedFile, Frontend.Infrastructure.Notification.Mediator scope)
        {
            var fileOnDisk = OpenDialog(GetOpenFileTitle(selectedFile));
            // A cancelled file dialog returns here and leaves the file and its revisions
            // untouched.
            if (fileOnDisk == null)
            {
                return;
            }

            var sourceData = new FileData(_genericFileService.ReadAsSourceType(selectedFile));

            var extension = Path.GetExtension(fileOnDisk.PathAndFileName);
            // The comparison ignores letter case, so ".PDF" against ".pdf" counts as the same
            // extension.
            if (!string.Equals(sourceData.Extension, extension, StringComparison.OrdinalIgnoreCase))
            {
                _errorPresenter.PresentError(Language.GetLang("LANG_ERROR"),
                                             Language.GetLang(
                                                 "LANG_NOT_ALLOWED_TO_CHANGE_FILE_EXTENSION_WHEN_REPLACING_DOCUMENT"),
                                             string.Empty);
                return;
            }

            // Only the source path is changed; the other values read from storage are passed to
            // the persister as they were.
            sourceData.Path = fileOnDisk.PathAndFileName;

            // The source data and the entity revision are each raised by one before the save, e.g.
            // 3 becomes 4 on both; a rejected extension returns earlier and leaves them unchanged.
            sourceData.Revision++;
            selectedFile.Revision++;

            var persisterService = _persisterServiceFactory.GetFor(selectedFile, sourceData);
            var fileProgress = new FileProgressDialog(_getMainWindow());
            // Success means the persister returned a non-null result; the completion delegate
            // raises an edit event for the file through the scope.
            fileProgress.SetUpDialogWith(() => persisterService.Save(fileProgress) != null,
                                         () =>
                                         {
                                             scope.For<FileMeta>().Edit.FireAfter(selectedFile);
                                         },
                                         selectedFile.Size);

            fileProgress.Show();
        }

        /// <summary>
        /// Downloads the file into a new temp file named with the file's extension, then starts a
        /// process for that path so the system opens it.
        /// </summary>
        public void OpenFile(FileMeta file, Frontend.Infrastructure.Notification.Mediator scope)
        {
            var tempFile = FileSystemHelper.GetTempFileName(file.Name.GetExtensionWithoutPunctuation());

            var dialog = new FileProgressDialog(_getMainWindow())
                         {
                             Title = Language.GetLang("LANG_DOWNLOADING_FILE")
                                              .Replace("%1", file.Name)
                                              .Replace("%2", FileSystemHelper.FormatByteSize(file.Size))
                         };

            // The process is prepared before the download but started only in the completion
            // delegate.
            var process = new Process {StartInfo = {FileName = tempFile}};

            dialog.SetUpDialogWith(() =>
                                   {
                                       var res = _downloadService.Download(file.Id, tempFile, dialog);
                                       // TempPath is recorded only when the download succeeds.
                                       if (res)
                                       {
                                           file.TempPath = tempFile;
                                       }

                                       return res;
                                   },
                                   () =>
                                   {
                                       try
                                       {
                                           // A Win32Exception, e.g. when no application is
                                           // associated with the file type, is shown in an error
                                           // box instead of being passed on.
                                           process.Start();
                                       }
                                       catch (Win32Exception exception)
                                       {
                                           MessageBox.Show(_getMainWindow(),
                                                           string.Format(Language.GetLang("LANG_FAILED_TO_OPEN_FILE"), file.Name) +
                                                           "\n" + exception.Message
                                                         , Language.GetLang("LANG_ERROR"),
                                                           MessageBoxButton.OK,
                                                           MessageBoxImage.Hand);
                                       }
                                   }, file.CompressedSize);

            dialog.Show();
        }

        /// <summary>
        /// One file goes through the save dialog of DownloadFile, several go into a chosen folder,
        /// and an empty list does nothing.
        /// </summary>
        public void DownloadFiles(IList<FileMeta> files, Frontend.Infrastructure.Notification.Mediator scope)
        {
            int count = files.Count;
            if (count == 1)
            {
                DownloadFile(files.First(), scope);
                return;
            }

            if (count > 1)
            {
                using (var sfd = new FolderBrowserDialog
                                 {
                                     ShowNewFolderButton = true,
                                     SelectedPath = lastFileDownloadFolder,
                                     Description = Language.GetLang("LANG_SELECT_DOWNLOAD_FOLDER")
                                 })
                {
                    if (sfd.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // The chosen folder is remembered even if the overwrite question below is then
                    // declined.
                    lastFileDownloadFolder = sfd.SelectedPath;

                    // One warning covers every name clash; declining it cancels the whole
                    // download.
                    if (files.Any(file => System.IO.File.Exists(Path.Combine(sfd.SelectedPath, file.Name))))
                    {
                        if (MessageBox.Show(Language.GetLang("LANG_WARNING_DOWNLOAD_OVERWRITE_FILES"), string.Empty,
                                            MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    var dialog = new FileProgressDialog(_getMainWindow()) {Title = Language.GetLang("LANG_DOWNLOADING")};

                    var totalSize = files.Sum(file => file.CompressedSize);

                    dialog.SetUpDialogWith(() =>
                                           {
                                               foreach (var file in files)
                                               {
                                                   // The title is set through the dialog's dispatcher
                                                   // so the change runs on the thread that owns the
                                                   // dialog.
                                                   dialog.Dispatcher.Invoke(() => dialog.Title = Language.GetLang("LANG_DOWNLOADING_FILE")
                                                       .Replace("%1", file.Name)
                                                       .Replace("%2", FileSystemHelper.FormatByteSize(file.Size)));

                                                   var target = Path.Combine(sfd.SelectedPath, file.Name);
                                                   target = FileSystemHelper.MakeUniqueFileName(target, 100);
                                                   // The first failed download stops the loop and
                                                   // reports failure; files already downloaded keep
                                                   // their new TempPath.
                                                   if (!_downloadService.Download(file.Id, target, dialog))
                                                   {
                                                       return false;
                                                   }

                                                   file.TempPath = target;
                                               }

                                               return true;
                                           }, () => { }, totalSize);

                    dialog.Show();
                }
            }
        }

        /// <summary>
        /// The same multi-file download as the overload above, but into a folder given by the
        /// caller. It shows no folder chooser and leaves the remembered folder unchanged, and an
        /// empty list still creates and shows a progress dialog.
        /// </summary>
        public void DownloadFiles(IList<FileMeta> files, string downloadFolderPath)
        {
            if (files.Any(file => System.IO.File.Exists(Path.Combine(downloadFolderPath, file.Name))))
            {
                if (MessageBox.Show(Language.GetLang("LANG_WARNING_DOWNLOAD_OVERWRITE_FILES"), string.Empty,
                                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            var dialog = new FileProgressDialog(_getMainWindow()) { Title = Language.GetLang("LANG_DOWNLOADING") };

            var totalSize = files.Sum(file => file.CompressedSize);

            dialog.SetUpDialogWith(() =>
            {
                foreach (var file in files)
                {
                    dialog.Dispatcher.Invoke(() => dialog.Title = Language.GetLang("LANG_DOWNLOADING_FILE")
                        .Replace("%1", file.Name)
                        .Replace("%2", FileSystemHelper.FormatByteSize(file.Size)));

                    var target = Path.Combine(downloadFolderPath, file.Name);
                    target = FileSystemHelper.MakeUniqueFileName(target, 100);
                    if (!_downloadService.Download(file.Id, target, dialog))
                    {
                        return false;
                    }

                    file.TempPath = target;
                }

                return true;
            }, () => { }, totalSize);

            dialog.Show();
        }

        /// <summary>
        /// Asks for a target path with a save dialog that confirms overwriting itself, then
        /// downloads into that path under a progress dialog.
        /// </summary>
        public void DownloadFile(FileMeta file, Frontend.Infrastructure.Notification.Mediator scope)
        {
            string fileName;

            using (var sfd = new SaveFileDialog
                             {
                                 OverwritePrompt = true,
                                 FileName = file.Name,
                                 DefaultExt = file.Type
                             })
            {
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The path is copied out before the dialog is disposed at the end of the using
                // block.
                fileName = sfd.FileName;
            }

            var dialog = new FileProgressDialog(_getMainWindow())
                         {
                             Title = Language.GetLang("LANG_DOWNLOADING_FILE")
                                              .Replace("%1", file.Name)
                                              .Replace("%2", FileSystemHelper.FormatByteSize(file.Size))
                         };

            dialog.SetUpDialogWith(() =>
                                   {
                                       var res = _downloadService.Download(file.Id, fileName, dialog);
                                       if (res)
                                       {
                                           // On success TempPath points at the saved copy chosen
                                           // by the user, not at a temp file.
                                           file.TempPath = fileName;
                                       }

                                       return res;
                                   },
                                   () => { },
                                   file.CompressedSize);

            dialog.Show();
        }

        /// <summary>
        /// For a new file, or a stored one with no linked projects, turns the generic FileMeta into
        /// the typed file for the first non-empty link set, in this fixed order: articles,
        /// occurrences, products, systems, rooms, room templates, room levels, projects, then
        /// responsibility. Only that one kind is copied; e.g. data with both products and rooms
        /// yields a ProductFile holding the products only. Other files, and new ones with no links,
        /// are returned as given.
        /// </summary>
        public FileMeta PrepareSaveFile(FileMeta file, FileData fileData)
        {
            if (file.IsNew || IsLegacyUnassignedFile(file))
            {
                if (fileData.Articles.Any())
                {
                    var articleFile = new ArticleFile();
                    // The typed object is filled from the original through CopyFrom and then
                    // replaces the parameter, so callers must use the returned object.
                    articleFile.CopyFrom(file);
                    fileData.Articles.ForEach(article => articleFile.Articles.Add(article));
                    file = articleFile;
                }
                else if (fileData.Occurrences.Any())
                {
                    var occurrenceFile = new OccurrenceFile();
                    occurrenceFile.CopyFrom(file);
                    fileData.Occurrences.ForEach(occurrence => occurrenceFile.Occurrences.Add(occurrence));
                    file = occurrenceFile;
                }
                else if (fileData.Products.Any())
                {
                    var productFile = new ProductFile();
                    productFile.CopyFrom(file);
                    fileData.Products.ForEach(product => productFile.Products.Add(product));
                    file = productFile;
                }
                else if (fileData.Systems.Any())
                {
                    var systemFile = new SystemFile();
                    systemFile.CopyFrom(file);
                    fileData.Systems.ForEach(system => systemFile.Systems.Add(system));
                    file = systemFile;
                }
                else if (fileData.Rooms.Any())
                {
                    var roomFile = new RoomFile();
                    roomFile.CopyFrom(file);
                    fileData.Rooms.ForEach(room => roomFile.Rooms.Add(room));
                    file = roomFile;
                }
                else if (fileData.RoomTemplates.Any())
                {
                    var roomTemplateFile = new RoomTemplateFile();
                    roomTemplateFile.CopyFrom(file);
                    fileData.RoomTemplates.ForEach(
                        roomTemplate => roomTemplateFile.RoomTemplates.Add(roomTemplate));
                    file = roomTemplateFile;
                }
                else if (fileData.RoomLevels.Any())
                {
                    var roomLevelFile = new RoomLevelFile();
                    roomLevelFile.CopyFrom(file);
                    fileData.RoomLevels.ForEach(roomLevel => roomLevelFile.RoomLevels.Add(roomLevel));
                    file = roomLevelFile;
                }
                else if (fileData.Projects.Any())
                {
                    var projectFile = new ProjectFile();
                    projectFile.CopyFrom(file);
                    fileData.Projects.ForEach(project => projectFile.Projects.Add(project));
                    file = projectFile;
                }
                else if (fileData.Responsibility != null)
                {
                    // Responsibility is a single reference, so it is assigned rather than added.
                    var i = new ResponsibilityFile();
                    i.CopyFrom(file);
                    i.Responsibility = fileData.Responsibility;
                    file = i;
                }
            }

            return file;
        }

        private string GetOpenFileTitle(FileMeta file)
        {
            // A null or empty translation is passed through unchanged, and OpenDialog then turns
            // null into an empty title; otherwise the replace caption is appended after a colon.
            var res = GenericFileHelpers.EntityFileTranslated(file);
            if (string.IsNullOrEmpty(res))
            {
                return res;
            }

            return res + ": " + Language.GetLang("LANG_REPLACE_DOCUMENT");
        }

        private FileOnDisk OpenDialog(string title = null)
        {
            var openFileDialog = new OpenFileDialog
                                 {
                                     Multiselect = false,
                                     ValidateNames = true,
                                     Title = title ?? string.Empty
                                 };
            var result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and both null and false mean that no file was
            // chosen.
            if (!result.HasValue || result.Value == false)
            {
                return null;
            }

            return new FileOnDisk(openFileDialog.FileName);
        }
        
        /// <summary>
        /// True only for a stored file that loads as a ProjectFile with no linked projects; new
        /// files and ids that load nothing give false.
        /// </summary>
        private bool IsLegacyUnassignedFile(FileMeta file)
        {
            if (file.IsNew)
            {
                return false;
            }

            var existingFile = _itemBuilderFactory.Get<ProjectFile>().GetItem(file.Id);
            if (existingFile != null && !existingFile.Projects.Any())
            {
                return true;
            }

            return false;
        }

        private bool AddFile(FileMeta file, Frontend.Infrastructure.Notification.Mediator scope)
        {
            scope.Focus.Set<FilePanelViewModel, FileMeta>();

            // this will change the file entity according to what is chosen in the dialog:
            if (!RequestFileDialog.ShowDialog(scope, this, ref file))
            {
                return false;
            }

            // After a confirmed dialog the panel is shown and the file, which the dialog may have
            // replaced, becomes the selection, with the contextual selection cleared.
            _module.Views.Show(typeof(FilePanelViewModel));
            scope.For<FileMeta>().Selection.Set(file);
            scope.For<FileWithContext>().Selection.Clear();
            scope.Focus.Set<FilePanelViewModel>();

            return true;
        }

        private bool AddManyFiles(IReadOnlyCollection<FileMeta> files, Frontend.Infrastructure.Notification.Mediator scope,
                                  Frontend.Infrastructure.Documents.IFileProgress fileProgress, Frontend.WPF.Utils.IUiThreadMarshaller marshal)
        {
            FileMeta lastFileAdded = null;

            foreach (var file in files)
            {
                // Source data is read for each file, with path and size taken from the temp file
                // state set in AddFiles.
                var fileData = new FileData(_genericFileService.ReadAsSourceType(file)) { Path = file.TempPath, Size = file.Size };
                // A size of 0 triggers a second read from disk, and an empty file still ends up
                // with 0.
                if (fileData.Size == 0)
                {
                    var fileInfo = new System.IO.FileInfo(fileData.Path);
                    fileData.Size = (int)fileInfo.Length;
                }

                // Entity preparation is marshalled to the UI thread, and its result is stored in
                // lastFileAdded, which the persister lookup below reads.
                marshal.MarshallMethod(() => lastFileAdded = PrepareSaveFile(file, fileData), DispatcherPriority.Send);

                IFilePersisterService persisterService = _persisterServiceFactory.GetFor(lastFileAdded, fileData);

                // The database save happens only after the storage save succeeds; a storage
                // failure skips this file and the loop goes on with the next.
                if (persisterService.SaveFileToStorage(fileProgress))
                {
                    var savedFile = persisterService.SaveToDb();

                    // The add event is raised with the saved object; a file the database did not
                    // take raises none.
                    if (savedFile != null)
                        marshal.MarshallMethod(() => scope.For<FileMeta>().Add.FireAfter(savedFile), DispatcherPriority.Send);
                }
            }
            // Reports true whatever happened to the individual files.
            return true;
        }
    }
}
