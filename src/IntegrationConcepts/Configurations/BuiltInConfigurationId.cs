namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The ids of the configurations built in code (never stored); negative, so that they do not
    /// meet the id of a stored configuration.
    /// </summary>
    public enum BuiltInConfigurationId
    {
        BimplusRoom = -1,
        IfcArticle = -2,
        IfcOccurrence = -3,
        IfcRoom = -4,
        IfcSystem = -5,
    }
}
