using System;
using Domain.Entities;
using Infrastructure.Data;

namespace Domain
{
    /// <summary>Stores new pictures of one kind of item (see Domain.Services.Images).</summary>
    public interface IImageUploadService
    {
        /// <summary>
        /// Stores the picture file as the item's last picture and hands the stored picture to
        /// <paramref name="onUploaded"/>; that is not called when storing failed.
        /// </summary>
        void UploadNewImage(string fileName, ISupportImage entity, Action<Image> onUploaded, ISqlExecuter sqlExecuter);
    }
}
