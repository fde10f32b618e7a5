using System;
using Ninject;
using Ninject.Syntax;

namespace Domain.Services
{
    /// <summary>
    /// Asks the container for the project at each call, so the answer follows the project the
    /// user opens after this service was made.
    /// </summary>
    public class ProjectService : IProjectService
    {
        private readonly IResolutionRoot container;

        public ProjectService(IResolutionRoot container)
        {
            this.container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IProject GetCurrentProject()
        {
            return container.Get<IProject>();
        }
    }
}
