namespace Frontend.Infrastructure.DI
{
    /// <summary>
    /// Creates a new instance of T from the container on each call.
    /// </summary>
    public interface IInjectionFactory<out T>
    {
        T Create();
    }
}
