namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Asks how a sync goes on where the data does not allow it (usually by asking the user).
    /// </summary>
    public interface ISyncManagerFailureHandler
    {
        /// <summary>
        /// The external item lacks the key attribute: true to have it created, false to stop.
        /// </summary>
        bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel);

        /// <summary>
        /// Database items share a key value: true to skip the item, false to stop.
        /// </summary>
        bool ShouldCancelIfDuplicateKeyValuesInGaltenix();

        /// <summary>
        /// External items share a key value: true to skip the item, false to stop.
        /// </summary>
        bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel);
    }
}
