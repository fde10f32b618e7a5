namespace Integration.Concepts
{
    /// <summary>
    /// The attributes an external application offers for systems.
    /// </summary>
    public interface IExternalSystemAttributeManager : IExternalAttributeManager
    {
    }
}
