/*
 * Supplies the entity key for project images. A ProjectImage yields its EntityId and any IProject
 * yields its Id. Any other entity throws ArgumentException.
 */
using System;
using Domain.Entities;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class ProjectImageService : ImageServiceBase<ProjectImage, ProjectEntity>
    {
        internal ProjectImageService(IDbItemBuilderFactory itemMapperBuilderFactory) : base(itemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            // The exact type match means a subclass of ProjectImage falls through to the IProject
            // check.
            if (entity.GetType() == typeof(ProjectImage))
            {
                return ((ProjectImage) entity).EntityId;
            }

            if (entity is IProject project)
            {
                return project.Id;
            }

            throw new ArgumentException("Unsupported ISupportEntiy implementation", nameof(entity));
        }
    }
}
