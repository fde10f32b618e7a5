/*
 * Image service for occurrences that uses the occurrence's Id as the entity key; the cast throws
 * InvalidCastException for any entity that is not an Occurrence.
 */
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class OccurrenceImageService : ImageServiceBase<OccurrenceImage, Occurrence>
    {
        public OccurrenceImageService(IDbItemBuilderFactory dbItemMapperBuilderFactory) 
            : base(dbItemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            return ((Occurrence) entity).Id;
        }
    }
}
