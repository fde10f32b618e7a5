using System;
using Domain;

namespace Desktop.Common.Images.Services
{
    /// <summary>Gives the picture upload service of a kind of item.</summary>
    public interface IImageUploadServiceResolver
    {
        /// <summary>The service for items of <paramref name="entityType"/>; null when that kind has no pictures.</summary>
        IImageUploadService Resolve(Type entityType);
    }
}
