using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the memberships of occurrences in technical systems.</summary>
    public class SystemOccurrenceMapMapper : DbItemMapper<SystemOccurrenceMap>
    {
        public SystemOccurrenceMapMapper()
            : base(new SystemOccurrenceMapMapperBuilder())
        {
        }

        private sealed class SystemOccurrenceMapMapperBuilder : DbItemMapperBuilderBase<SystemOccurrenceMap>
        {
            public SystemOccurrenceMapMapperBuilder()
                : base("system_occurrence_map")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                BelongsTo<System>("system_id").BindTo(x => x.System);
                BelongsTo<Occurrence>("occurrence_id").BindTo(x => x.Occurrence);
            }
        }
    }
}
