using System;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Helpers.NitoAsync;

/// <summary>
/// Runs asynchronous work to its end on a context of its own (Nito.AsyncEx), so a synchronous
/// caller on the UI thread cannot deadlock on it.
/// </summary>
public static class AsyncContext
{
    public static T Run<T>(Func<Task<T>> action) => Nito.AsyncEx.AsyncContext.Run(action);

    public static void Run(Func<Task> action) => Nito.AsyncEx.AsyncContext.Run(action);
}
