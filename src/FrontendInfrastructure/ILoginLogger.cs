/*
 * Records a login to a project, with synchronous and cancellable asynchronous variants.
 */
using System.Threading;
using System.Threading.Tasks;
using Domain;

namespace Frontend.Infrastructure
{
    public interface ILoginLogger
    {
        void LogProjectLogin(IProject project);
        Task LogProjectLoginAsync(IProject project, CancellationToken cancellationToken = default);
    }
}
