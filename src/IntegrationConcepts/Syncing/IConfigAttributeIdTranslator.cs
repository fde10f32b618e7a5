namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Translates the attribute ids stored in attribute configurations (older forms included)
    /// to the ids of the current attribute definitions, and back.
    /// </summary>
    public interface IConfigAttributeIdTranslator
    {
        /// <summary>
        /// The current id for a stored id; an id with no translation is returned unchanged.
        /// </summary>
        string TranslateId(string id);

        /// <summary>
        /// The stored id for a current id; an id with no translation is returned unchanged.
        /// </summary>
        string InverseTranslateId(string id);
    }
}
