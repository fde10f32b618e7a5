namespace Integration.Concepts.Syncing.Exceptions
{
    /// <summary>
    /// A value could not be written to the external item.
    /// </summary>
    public class SyncToExternalApplicationException : SyncException
    {
        public SyncToExternalApplicationException(string internalLabel, string externalLabel, string configurationName, string externalApplicationName, string message)
            : base($"{internalLabel} <-> {externalLabel} ({configurationName}, {externalApplicationName}): {message}")
        {
        }
    }

    /// <summary>
    /// A value does not fit the database attribute (e.g. a number too large).
    /// </summary>
    public class SyncDataFormatException : SyncException
    {
        public SyncDataFormatException(string galtenixAttribute, string externalAttribute, string value, string unitType, string externalApplicationName, string message)
            : base($"{galtenixAttribute} <- {externalAttribute} ({externalApplicationName}) '{value}' {unitType}: {message}")
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>
    /// An external value could not be converted for the database attribute.
    /// </summary>
    public class SyncDataConversionException : SyncException
    {
        public SyncDataConversionException(string message, string attributeId, string value)
            : base($"{attributeId} '{value}': {message}")
        {
            AttributeId = attributeId;
            Value = value;
        }

        public string AttributeId { get; }

        public string Value { get; }
    }

    /// <summary>
    /// A converted value was refused by the database attribute's validator.
    /// </summary>
    public class SyncDataValidationException : SyncException
    {
        public SyncDataValidationException(string message, string attributeId, string value)
            : base($"{attributeId} '{value}': {message}")
        {
            AttributeId = attributeId;
            Value = value;
        }

        public string AttributeId { get; }

        public string Value { get; }
    }
}
