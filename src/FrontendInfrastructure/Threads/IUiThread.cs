using System;

namespace Frontend.Infrastructure.Threads;

/// <summary>
/// Runs work on the UI thread and waits for it.
/// </summary>
public interface IUiThread
{
    void Invoke(Action action);

    T Invoke<T>(Func<T> func);
}
