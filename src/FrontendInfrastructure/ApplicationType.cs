namespace Frontend.Infrastructure
{
    /// <summary>
    /// The kind of host the client code runs in.
    /// </summary>
    public enum ApplicationType
    {
        WPF,
        Client,
        ArchiCAD
    }
}
