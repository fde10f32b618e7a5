namespace Integration.Concepts
{
    /// <summary>
    /// The attributes an external application offers for rooms.
    /// </summary>
    public interface IExternalRoomAttributeManager : IExternalAttributeManager
    {
    }
}
