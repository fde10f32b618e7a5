using Ninject;
using Ninject.Syntax;

namespace Frontend.Infrastructure.DI
{
    internal sealed class InjectionFactory<T> : IInjectionFactory<T>
    {
        private readonly IResolutionRoot resolutionRoot;

        public InjectionFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        public T Create() => resolutionRoot.Get<T>();
    }
}
