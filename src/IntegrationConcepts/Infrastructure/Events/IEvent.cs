namespace Integration.Concepts.Infrastructure.Events
{
    /// <summary>
    /// Something that happened while a command ran; later requests of the same run look them up
    /// through the execution context.
    /// </summary>
    public interface IEvent
    {
    }
}
