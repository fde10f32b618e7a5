namespace Desktop.Common.ModuleRegistration
{
    /// <summary>
    /// A module that adds its panes to <see cref="GuidToPaneConfigurationMap"/>; the shell calls it
    /// at start for every implementation the container knows.
    /// </summary>
    public interface INeedToRegisterGuidMappings
    {
        void RegisterGuidToTypeMappings();
    }
}
