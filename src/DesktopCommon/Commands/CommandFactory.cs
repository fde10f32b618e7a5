using Ninject;
using Ninject.Syntax;

namespace Desktop.Common.Commands
{
    /// <summary>Makes commands through the container, so they get the scope and services of their constructor.</summary>
    public class CommandFactory : ICommandFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public CommandFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        public T Create<T>() where T : class => resolutionRoot.Get<T>();
    }
}
