namespace Integration.Concepts.Exceptions
{
    /// <summary>
    /// Database items share the key value of the item to sync.
    /// </summary>
    public class DuplicateInternalKeyAttributeException : Syncing.SyncException
    {
        public DuplicateInternalKeyAttributeException(string keyAttributeLabel, string configurationName, string message)
            : base($"{configurationName}, {keyAttributeLabel}: {message}")
        {
            KeyAttributeLabel = keyAttributeLabel;
        }

        public string KeyAttributeLabel { get; }
    }

    /// <summary>
    /// External items share the key value of the item to sync.
    /// </summary>
    public class DuplicateExternalKeyAttributeException : Syncing.SyncException
    {
        public DuplicateExternalKeyAttributeException(string keyAttributeLabel, string configurationName, string externalApplicationName, string message)
            : base($"{configurationName} ({externalApplicationName}), {keyAttributeLabel}: {message}")
        {
            KeyAttributeLabel = keyAttributeLabel;
        }

        public string KeyAttributeLabel { get; }
    }
}
