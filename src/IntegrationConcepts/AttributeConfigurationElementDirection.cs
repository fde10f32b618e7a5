namespace Integration.Concepts
{
    /// <summary>
    /// Which way an attribute value flows, or Key when it identifies the element. The value is
    /// stored as its number (column direction), so the numbers stay: the other names are the ones
    /// callers of other versions use for the same stored values.
    /// </summary>
    public enum AttributeConfigurationElementDirection
    {
        Key = 0,
        ToExternalApplication = 1,
        ToGaltenix = 2,
        /// <summary>
        /// Both ways; a sync run moves no value for it.
        /// </summary>
        Synchronous = 3,

        ToExternal = ToExternalApplication,
        ToExternalSource = ToExternalApplication,
        Galtenix_to_External = ToExternalApplication,
        ToModel = ToExternalApplication,
        ExternalToGaltenix = ToGaltenix,
        External_to_Galtenix = ToGaltenix,
        FromModel = ToGaltenix,
    }
}
