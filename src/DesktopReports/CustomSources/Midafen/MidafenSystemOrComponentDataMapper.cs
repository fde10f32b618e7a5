/*
 * Maps tdb_export_dyn_gui_view rows to MidafenSystemOrComponentData. The base dynamic GUI mapping
 * is extended with a relation from the id column to the owning item's Id.
 */
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;
using Domain.DynGui;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenSystemOrComponentDataMapper : DynGuiDataMapper<MidafenSystemOrComponentData, MidafenDataField>
	{
		public MidafenSystemOrComponentDataMapper() : base(new MidafenSystemOrComponentDataMapperBuilder()) { }

		sealed class MidafenSystemOrComponentDataMapperBuilder : DynGuiDataMapperBuilder<MidafenSystemOrComponentData>
		{
			public MidafenSystemOrComponentDataMapperBuilder() : base("tdb_export_dyn_gui_view") { }

			public override void Build()
			{
				// The base class's registrations come first; the relation below is added on top of
				// them.
				base.Build();

				// The key type matches MidafenSystemOrComponent.Id (string storage, number type), so
				// rows join on the same unique_id value.
				BelongsTo<MidafenSystemOrComponent>("id").References(x => x.Id).BindTo(x => x.MidafenSystemOrComponent).ForeignKeyType(new AttributeType(AttributeStorageType.STRING, AttributeDataType.NUMBER));
			}
		}
	}
}
