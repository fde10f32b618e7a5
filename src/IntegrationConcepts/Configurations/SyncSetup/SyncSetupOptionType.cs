/*
 * Holds two string constants that name the kinds of sync setup options.
 */
namespace Integration.Concepts.Configurations.SyncSetup
{
    public static class SyncSetupOptionType
    {
        public const string AttributeConfigurations = "Attribute Configurations";
        public const string OtherOptions = "Other Options";
    }

}
