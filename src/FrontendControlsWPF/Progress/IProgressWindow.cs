/*
 * Declares how work is run while a progress window is shown: every overload hands the supplied
 * delegate an IProgressNotifier and a CancellationToken, and the overloads differ in whether the
 * caller gets back nothing, a Task or a Task with a result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Progress;

namespace Frontend.Controls.WPF.Progress
{

    public interface IProgressWindow
    {

        /// <summary>
        /// Unlike the other members, this returns void, so the caller gets no Task to await.
        /// </summary>
        void ShowWindow(Action<IProgressNotifier,CancellationToken> action);

        Task ShowWindowAsync(Action<IProgressNotifier, CancellationToken> action, CancellationToken cancellationToken = default);

        Task<TResult> ShowWindowAsync<TResult>(Func<IProgressNotifier,CancellationToken,TResult> func,
            TResult defaultResult, CancellationToken cancellationToken = default);

        /// <summary>
        /// Here the delegate returns a Task, so the supplied work can itself be asynchronous.
        /// </summary>
        Task ShowWindowAsync(Func<IProgressNotifier, CancellationToken, Task> taskFactory,
            CancellationToken cancellationToken = default);

        Task<TResult> ShowWindowAsync<TResult>(Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory,
            TResult defaultResult, CancellationToken cancellationToken = default);

    }

}
