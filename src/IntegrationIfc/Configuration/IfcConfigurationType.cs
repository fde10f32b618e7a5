namespace Integration.Ifc.Configuration
{
    /// <summary>
    /// The kinds of IFC attribute configurations a user edits: each menu of configurations and the
    /// dialog that edits them name one.
    /// </summary>
    public enum IfcConfigurationType
    {
        ArticleData,
        Occurrence,
        Room,
        System,
    }
}
