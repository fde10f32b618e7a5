/*
 * Builds the file metadata record for an upload or replacement and hands it, with the local file
 * path and a progress sink, to the upload service taken from the shared container. A table name
 * picks the concrete metadata type and its source tag. Upload and Replace differ only in the
 * new-record flag passed to Create. The download and delete accessors just resolve their services
 * from the same container.
 */
using System;
using System.IO;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Documents;
using Infrastructure.Extensions;
using Domain;

namespace Torvoza.Galtenix;
public static class DocumentServiceHelper
{
    public static IDownloadService GetDownloadService() {
        return Container.Instance.Get<IDownloadService>();
    }
        

    public static IDeleteService GetDeleteService() {
        return Container.Instance.Get<IDeleteService>();
    }
        

    /// <summary>
    /// Returns whatever the upload service returns for this metadata. The file at inputPath must
    /// exist, since its length is read before the service is called.
    /// </summary>
    public static int Upload(int fileId, string name, string tableName, string inputPath, IFileProgress progress) {
        var service = Container.Instance.Get<IUploadService>();

        var fileMeta = Create(fileId, name, tableName, true);
        // Convert.ToInt32 throws OverflowException for files longer than int.MaxValue bytes, about
        // 2 GiB, so larger files fail here before any upload starts.
        fileMeta.Size = Convert.ToInt32(new FileInfo(inputPath).Length);
        fileMeta.Type = inputPath.GetExtensionWithoutPunctuation();

        return service.Upload(fileMeta, inputPath, progress);
    }

    public static int Replace(int fileId, string name, string tableName, string inputPath, IFileProgress progress) {
        var service = Container.Instance.Get<IUploadService>();
        // Passing false marks the record as an existing file, so the same upload call replaces
        // content under fileId instead of creating a record.
        var fileMeta = Create(fileId, name, tableName, false);
        fileMeta.Size = Convert.ToInt32(new FileInfo(inputPath).Length);
        fileMeta.Type = inputPath.GetExtensionWithoutPunctuation();

        return service.Upload(fileMeta, inputPath, progress);
    }

    /// <summary>
    /// Maps a table name to a metadata subtype and source tag; the match is exact and
    /// case-sensitive. Any name not listed, null included, throws ArgumentException.
    /// </summary>
    static FileMeta Create(int fileId, string name, string tableName, bool isNew)
    {
        switch(tableName) {
            case "agreement_file":
                return Create<AgreementFile>(fileId, name, isNew, FileSource.AGREEMENT_FILE);
            case "article_file":
                return Create<ArticleFile>(fileId, name, isNew, FileSource.ARTICLE_FILE);
            case "occurrence_file":
                return Create<OccurrenceFile>(fileId, name, isNew, FileSource.OCCURENCE_FILE);
            case "offered_article_file":
                return Create<ProductFile>(fileId, name, isNew, FileSource.OFFERED_ARTICLE_FILE);
            case "system_file":
                return Create<SystemFile>(fileId, name, isNew, FileSource.SYSTEM_DOCUMENT);
            case "room_file":
                return Create<RoomFile>(fileId, name, isNew, FileSource.ROOM_SHEET);
            case "room_function_structure_file":
                return Create<RoomLevelFile>(fileId, name, isNew, FileSource.ROOM_LEVEL_SHEET);
            case "project_file":
                return Create<ProjectFile>(fileId, name, isNew, FileSource.PROJECT_FILE);
            case "article_responsibility_file":
                return Create<ResponsibilityFile>(fileId, name, isNew, FileSource.RESPONSIBILITY_FILE);
            case "standard_room_file":
                return Create<RoomTemplateFile>(fileId, name, isNew, FileSource.ROOM_TEMPLATE_SHEET);
            case "offer_file":
                return Create<OfferFile>(fileId, name, isNew, FileSource.OFFER_FILE);
            case "order_file":
                return Create<OrderFile>(fileId, name, isNew, FileSource.ORDER_FILE);
            case "tender_file":
                return Create<TenderFile>(fileId, name, isNew, FileSource.TENDER_FILE);
            case "tendergroup_file":
                return Create<TenderGroupFile>(fileId, name, isNew, FileSource.TENDERGROUP_FILE);
            case "tdb_file":
                return Create<TdbFile>(fileId, name, isNew, FileSource.TDB_FILE);
            default:
                throw new ArgumentException("tableName");
        }
    }

    /// <summary>
    /// Fills only the id, name, new flag and the enum member name as the database source; Size and
    /// Type are left for the caller to set.
    /// </summary>
    static TFileMeta Create<TFileMeta>(int fileId, string name, bool isNew, FileSource fileSource) where TFileMeta : FileMeta, new()
        => new() { Id = fileId, Name = name, IsNew = isNew, DatabaseSource = fileSource.ToString() };
}
