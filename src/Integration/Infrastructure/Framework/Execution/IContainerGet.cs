using System;

namespace Infrastructure.Framework.Execution
{
    /// <summary>
    /// Resolves instances from the application's container.
    /// </summary>
    public interface IContainerGet
    {
        T Get<T>();

        object Get(Type type);
    }
}
