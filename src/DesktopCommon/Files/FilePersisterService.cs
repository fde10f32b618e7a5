using System;
using System.Linq;
using Domain;
using Frontend.Infrastructure.Documents;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Saves a file as its kind (the file given when it was read as one, else the kind FileData
    /// read it as): the items it is attached to replace the rows of the kind's item map.
    /// </summary>
    public class FilePersisterService : IFilePersisterService
    {
        private readonly FileMeta file;
        private readonly FileData data;
        private readonly ISqlExecuter executer;
        private readonly IDbItemMapperFactory mapperFactory;
        private readonly Lazy<IUploadService> uploadService;

        public FilePersisterService(FileMeta file, FileData data, ISqlExecuter executer, IDbItemMapperFactory mapperFactory, Lazy<IUploadService> uploadService)
        {
            this.file = file.GetType() != typeof(FileMeta) || data.File == null ? file : data.File;
            this.data = data;
            this.executer = executer;
            this.mapperFactory = mapperFactory;
            this.uploadService = uploadService;
        }

        public FileMeta Save(IFileProgress progress)
        {
            return SaveFileToStorage(progress) ? SaveToDb() : null;
        }

        public bool SaveFileToStorage(IFileProgress progress)
        {
            if (data.Path == null)
                return true;

            file.Size = data.Size;
            file.Revision = data.Revision;
            var id = uploadService.Value.Upload(file, data.Path, progress);
            if (id <= 0)
                return false;

            file.Id = id;
            return true;
        }

        public FileMeta SaveToDb()
        {
            var mapper = mapperFactory.Get(file.GetType());
            using (var transaction = new TransactionHolder(executer.BeginTransaction()))
            {
                if (data.Path != null && !executer.ExecuteNonQuery(
                        $"UPDATE {mapper.RelationName} SET size = :size, revision = :revision, updated = now() WHERE fileid = :fileid",
                        new ParamDictionary { ["size"] = data.Size, ["revision"] = data.Revision, ["fileid"] = file.Id }))
                {
                    return null;
                }

                foreach (var relation in mapper.HasManyDefinitions.Where(r => r.MapRelation != null && r.ChildType != typeof(FileClassification)))
                {
                    var linked = data.ItemsOf(relation.ChildType);
                    if (linked == null)
                        continue;

                    if (!executer.ExecuteNonQuery($"DELETE FROM {relation.MapRelation} WHERE {relation.MapParentKeyColumn} = :fileid", new ParamDictionary { ["fileid"] = file.Id }))
                        return null;

                    foreach (DbParametricItem item in linked)
                    {
                        if (!executer.ExecuteNonQuery(
                                $"INSERT INTO {relation.MapRelation} ({relation.MapParentKeyColumn}, {relation.MapChildKeyColumn}) VALUES (:fileid, :item_id)",
                                new ParamDictionary { ["fileid"] = file.Id, ["item_id"] = item.GetObjectId() }))
                        {
                            return null;
                        }
                    }

                    if (relation.PropertyInfo.CanWrite && relation.PropertyInfo.PropertyType.IsInstanceOfType(linked))
                        relation.PropertyInfo.SetValue(file, linked);
                }

                transaction.Commit();
            }

            return file;
        }
    }

    public class FilePersisterServiceFactory : IFilePersisterServiceFactory
    {
        private readonly ISqlExecuter executer;
        private readonly IDbItemMapperFactory mapperFactory;
        private readonly Lazy<IUploadService> uploadService;

        public FilePersisterServiceFactory(ISqlExecuter executer, IDbItemMapperFactory mapperFactory, Lazy<IUploadService> uploadService)
        {
            this.executer = executer;
            this.mapperFactory = mapperFactory;
            this.uploadService = uploadService;
        }

        public IFilePersisterService GetFor(FileMeta file, FileData data)
        {
            return new FilePersisterService(file, data, executer, mapperFactory, uploadService);
        }
    }
}
