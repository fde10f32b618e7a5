/*
 * Defines a saved, named sync setup with its options, together with a builder and a mapper for it.
 * The builder lists every setup in the item cache and creates new, unsaved setups with IsDefault
 * false. The mapper stores the id and name in "sync_setup", and loads the options as a one-to-many
 * relation keyed by sync_setup_id. IsDefault has no column here.
 */
using System.Collections.Generic;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Integration.Concepts.Configurations.SyncSetup
{
	public sealed class SyncSetup : DbParametricItem
	{
	    public int Id { get; set; }
		public string Name { get; set; }
		public bool IsDefault { get; set; }
		public IList<SyncSetupOption> SyncSetupOptions { get; set; } 
    }

	public sealed class SyncSetupBuilder : ISyncSetupBuilder
	{
		private readonly IItemCache cache;

		public SyncSetupBuilder(IItemCache cache)
		{
			this.cache = cache;
		}

		public IEnumerable<SyncSetup> GetAllSyncSetups()
		{
			return cache.Items<SyncSetup>().AsList<SyncSetup>();
		}

		public SyncSetup CreateNewSyncSetup()
		{
			return new SyncSetup
			{
				IsDefault = false
			};
		}
	}

	public class SyncSetupMapper : DbItemMapper<SyncSetup>
	{
		private sealed class SyncSetupMapperBuilder : DbItemMapperBuilderBase<SyncSetup>
		{
			public SyncSetupMapperBuilder()
				: base("sync_setup")
			{
			}

			public override void Build()
			{
				SerialId("id").BindTo((SyncSetup x) => x.Id);
				Value("name").BindTo((SyncSetup x) => x.Name).NotNullable();
				// Options are linked back to their setup through their sync_setup_id column.
				HasMany((SyncSetup o) => o.SyncSetupOptions, "sync_setup_id");
			}
		}

		public SyncSetupMapper()
			: base(new SyncSetupMapperBuilder())
		{
		}

		public SyncSetupMapper(DbItemMapperBuilderBase<SyncSetup> mapperBuilder)
			: base(mapperBuilder)
		{
		}
	}
}
