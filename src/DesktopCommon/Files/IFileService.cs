using System.Collections.Generic;
using Domain;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Adds, replaces, opens and downloads the documents of items through the file service.
    /// </summary>
    public interface IFileService
    {
        bool AddFiles(IReadOnlyCollection<FileMeta> files, Mediator scope);

        void ReplaceFile(FileMeta selectedFile, Mediator scope);

        void OpenFile(FileMeta file, Mediator scope);

        void DownloadFiles(IList<FileMeta> files, Mediator scope);

        void DownloadFiles(IList<FileMeta> files, string downloadFolderPath);

        void DownloadFile(FileMeta file, Mediator scope);
    }
}
