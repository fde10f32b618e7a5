using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Images.Exceptions;
using Domain;
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Desktop.Common.Images.Services
{
    /// <summary>
    /// Reads a picture's data from its kind's picture table and writes it unchanged to a file
    /// named for its format (jpg, png, gif, bmp or tif, as pictures are uploaded).
    /// </summary>
    public class ImageExportService<TEntity, TImage> : IImageExportService<TEntity, TImage>
        where TEntity : DbParametricItem, ISupportImage, new()
        where TImage : Image
    {
        private readonly ISqlExecuter sqlExecuter;

        public ImageExportService(ISqlExecuter sqlExecuter)
        {
            this.sqlExecuter = sqlExecuter;
        }

        public async Task<string> ExportImageAsync(TImage image, string filePath, ImageFileCreationOptions options, CancellationToken cancellationToken)
        {
            var mapper = DbItemMapperFactory.Instance.Get<TImage>();
            var data = await sqlExecuter.ExecuteScalarAsync(
                $"SELECT image FROM {mapper.RelationName} WHERE {mapper.GetProperty(i => i.Id).StringId} = :id",
                new ParamDictionary { { "id", image.Id } }, cancellationToken) as byte[];
            if (data == null || data.Length == 0)
            {
                throw new ImageDataMissingException("The picture " + image.Id + " has no data.");
            }

            var extension = ExtensionOf(data);
            var path = extension == null ? filePath : filePath + extension;
            var mode = options == ImageFileCreationOptions.Overwrite ? FileMode.Create : FileMode.CreateNew;
            using (var file = new FileStream(path, mode, FileAccess.Write))
            {
                await file.WriteAsync(data, 0, data.Length, cancellationToken);
            }

            return path;
        }

        private static string ExtensionOf(byte[] data)
        {
            bool StartsWith(params byte[] signature) => data.Length >= signature.Length && data.Take(signature.Length).SequenceEqual(signature);

            if (StartsWith(0xFF, 0xD8, 0xFF)) return ".jpg";
            if (StartsWith(0x89, 0x50, 0x4E, 0x47)) return ".png";
            if (StartsWith(0x47, 0x49, 0x46, 0x38)) return ".gif";
            if (StartsWith(0x42, 0x4D)) return ".bmp";
            if (StartsWith(0x49, 0x49, 0x2A, 0x00) || StartsWith(0x4D, 0x4D, 0x00, 0x2A)) return ".tif";
            return null;
        }
    }
}
