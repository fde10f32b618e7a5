using Infrastructure.ORM.Attribute;
using Infrastructure.ORM;

namespace Integration.Concepts.Configurations.SyncSetup
{
    /// <summary>
    /// Entity of sync_setup_option-table.
    /// </summary>
    public sealed class SyncSetupOption : DbParametricItem
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the name of the option.
        /// </summary>
        public string OptionName { get; set; }
        /// <summary>
        /// Gets or sets the description of the option.
        /// </summary>
        public string OptionDescription { get; set; }
        /// <summary>
        /// Gets or sets the key of the option.
        /// </summary>
        public string OptionKey { get; set; }
        /// <summary>
        /// Gets or sets the value of the option.
        /// </summary>
        public string OptionValue { get; set; }
        /// <summary>
        /// Gets or sets the type of the option.
        /// </summary>
        public string OptionType { get; set; }
        /// <summary>
        /// The sync setup that the option belong to
        /// </summary>
        public SyncSetup SyncSetup { get; set; }

    }
}
