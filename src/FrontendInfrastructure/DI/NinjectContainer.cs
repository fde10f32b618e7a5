using System;
using Infrastructure.Framework.Execution;
using Ninject;

namespace Frontend.Infrastructure.DI
{
    /// <summary>
    /// IContainerGet over a Ninject kernel.
    /// </summary>
    internal sealed class NinjectContainer : IContainerGet
    {
        private readonly IKernel kernel;

        public NinjectContainer(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public T Get<T>() => kernel.Get<T>();

        public object Get(Type type) => kernel.Get(type);
    }
}
