using System;
using Domain;
using Domain.Services.Images;
using Infrastructure.ORM;

namespace Desktop.Common.Images.Services
{
    /// <summary>
    /// The picture services of Domain.Services.Images, one for each kind of item that has a
    /// picture table.
    /// </summary>
    public class ImageUploadServiceResolver : IImageUploadServiceResolver
    {
        private readonly IDbItemBuilderFactory itemMapperBuilderFactory;

        public ImageUploadServiceResolver(IDbItemBuilderFactory itemMapperBuilderFactory)
        {
            this.itemMapperBuilderFactory = itemMapperBuilderFactory;
        }

        public IImageUploadService Resolve(Type entityType)
        {
            if (entityType == typeof(Article)) { return new ArticleImageService(itemMapperBuilderFactory); }
            if (entityType == typeof(Occurrence)) { return new OccurrenceImageService(itemMapperBuilderFactory); }
            if (entityType == typeof(Product)) { return new ProductImageService(itemMapperBuilderFactory); }
            if (entityType == typeof(Room)) { return new RoomImageService(itemMapperBuilderFactory); }
            if (entityType == typeof(RoomTemplate)) { return new RoomTemplateImageService(itemMapperBuilderFactory); }
            if (entityType == typeof(RoomLevel)) { return new RoomLevelImageService(itemMapperBuilderFactory); }
            if (entityType == typeof(ProjectEntity)) { return new ProjectImageService(itemMapperBuilderFactory); }
            return null;
        }
    }
}
