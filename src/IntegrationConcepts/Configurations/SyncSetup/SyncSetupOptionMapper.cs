/*
 * Maps SyncSetupOption to the sync_setup_option table for the ORM. The nested builder binds a
 * serial id, three non-nullable text columns for key, value and type, and a sync_setup_id
 * reference to the owning SyncSetup. OptionName and OptionDescription have no column bound here.
 */
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Integration.Concepts.Configurations.SyncSetup
{
    /// <summary>
    /// Mapper for sync_setup_option-table.
    /// </summary>
    public class SyncSetupOptionMapper : DbItemMapper<SyncSetupOption>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyncSetupOptionMapper" /> class.
        /// </summary>
        public SyncSetupOptionMapper() : base(new SyncSetupOptionMapperBuilder()) { }

        /// <summary>
        /// Nested and private, so the mapper is the only way this column layout is used.
        /// </summary>
        private sealed class SyncSetupOptionMapperBuilder : DbItemMapperBuilderBase<SyncSetupOption>
        {
            public SyncSetupOptionMapperBuilder()
                : base("sync_setup_option")
            { }

            public override void Build()
            {
                // A serial id, so the column's value is generated by the database.
                SerialId("id").BindTo(x => x.Id);
                Value("option_key").BindTo(x => x.OptionKey).NotNullable();
                Value("option_value").BindTo(x => x.OptionValue).NotNullable();
                Value("option_type").BindTo(x => x.OptionType).NotNullable();
                BelongsTo<SyncSetup>("sync_setup_id").BindAlwaysTo(x => x.SyncSetup);
            }
        }
    }
}
