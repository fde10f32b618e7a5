using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the kinds of room measurements.</summary>
    public class RoomMeasurementFieldMapper : DbItemMapper<RoomMeasurementField>
    {
        public RoomMeasurementFieldMapper()
            : base(new RoomMeasurementFieldMapperBuilder())
        {
        }

        private sealed class RoomMeasurementFieldMapperBuilder : DbItemMapperBuilderBase<RoomMeasurementField>
        {
            public RoomMeasurementFieldMapperBuilder()
                : base("room_measurement_type")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("position").BindTo(x => x.Position);
                Value("read_only").BindTo(x => x.ReadOnly);
            }
        }
    }
}
