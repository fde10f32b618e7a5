namespace Integration.Concepts.Configurations.Exceptions
{
    /// <summary>
    /// The configuration has no database key attribute.
    /// </summary>
    public class InternalKeyAttributeNullException : Syncing.SyncException
    {
        public InternalKeyAttributeNullException(string configurationName, string message)
            : base($"{configurationName}: {message}")
        {
            ConfigurationName = configurationName;
        }

        public string ConfigurationName { get; }
    }

    /// <summary>
    /// The configuration, or the external item, has no external key attribute.
    /// </summary>
    public class ExternalKeyAttributeNullException : Syncing.SyncException
    {
        public ExternalKeyAttributeNullException(string configurationName, string externalApplicationName, string message)
            : base($"{configurationName} ({externalApplicationName}): {message}")
        {
            ConfigurationName = configurationName;
            ExternalApplicationName = externalApplicationName;
        }

        public string ConfigurationName { get; }

        public string ExternalApplicationName { get; }
    }
}
