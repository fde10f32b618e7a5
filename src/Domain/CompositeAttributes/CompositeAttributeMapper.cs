/*
 * Maps CompositeAttribute to the composite_attribute table, binding each column to its property
 * inside a private builder.
 */
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.CompositeAttributes
{
	public class CompositeAttributeMapper : DbItemMapper<CompositeAttribute>
	{
		public CompositeAttributeMapper()
			: base(new CompositeAttributeMapperBuilder())
		{
		}

		private sealed class CompositeAttributeMapperBuilder : DbItemMapperBuilderBase<CompositeAttribute>
		{
			public CompositeAttributeMapperBuilder()
				: base("composite_attribute")
			{
			}

			public override void Build()
			{
				// id is a serial column, so its value comes from the database.
				this.SerialId("id").BindTo(x => x.Id);

				this.Value("target_type").BindTo(x => x.TargetType);
				// The column ids are stored in a varchar column but read and written as a string
				// array.
				this.Value("columns").BindTo(x => x.Columns)
					.WithAttributeType(new AttributeType(AttributeStorageType.Varchar, AttributeDataType.StringArray));

				this.Value("picture").BindTo(x => x.Picture);
				this.Value("name").BindTo(x => x.Name);
				this.Value("displaygroup").BindTo(x => x.GroupName);
				this.Value("tooltip").BindTo(x => x.Tooltip);
				this.Value("position").BindTo(x => x.Position);
				this.Value("show_in_pane").BindTo(x => x.ShowInPane);
			}
		}
	}
}
