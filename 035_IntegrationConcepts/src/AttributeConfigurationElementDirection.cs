namespace Integration.Concepts
{
    /// <summary>
    /// Which way an attribute value flows, or Key when it identifies the element.
    /// </summary>
    public enum AttributeConfigurationElementDirection
    {
        Key,
        ToExternalApplication,
        ToGaltenix,
    }
}
