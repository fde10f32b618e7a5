namespace Frontend.Integration.ConnectionStatus
{
    /// <summary>
    /// What a connected data source can do beyond sharing items.
    /// </summary>
    public enum ExternalDataSourceFeatures
    {
        /// <summary>Reads the properties of a selected external element.</summary>
        GET_ELEMENT_PROPERTIES,

        /// <summary>Matches occurrences by their PP id.</summary>
        PpId,
    }
}
