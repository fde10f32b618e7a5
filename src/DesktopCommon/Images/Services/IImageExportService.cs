using System.Threading;
using System.Threading.Tasks;
using Domain;
using Domain.Entities;
using Infrastructure.ORM;

namespace Desktop.Common.Images.Services
{
    /// <summary>Writes stored pictures of one kind of item to files.</summary>
    public interface IImageExportService<TEntity, in TImage>
        where TEntity : DbParametricItem, ISupportImage, new()
        where TImage : Image
    {
        /// <summary>
        /// Writes the picture's data to the file and gives the path written (its extension the
        /// picture's format). Throws ImageDataMissingException when the picture has no data, an
        /// IOException when the file exists and <paramref name="options"/> does not overwrite.
        /// </summary>
        Task<string> ExportImageAsync(TImage image, string filePath, ImageFileCreationOptions options, CancellationToken cancellationToken);
    }
}
