using System;
using System.Windows;

namespace Frontend.Infrastructure.Threads;

/// <summary>
/// The application's UI thread: work runs directly when called on it (or when there is no
/// application), else through the application's dispatcher.
/// </summary>
public class UiThread : IUiThread
{
    private static readonly UiThread instance = new UiThread();

    public static IUiThread Instance() => instance;

    public void Invoke(Action action)
    {
        var dispatcher = Application.Current?.Dispatcher;
        if (dispatcher == null || dispatcher.CheckAccess())
            action();
        else
            dispatcher.Invoke(action);
    }

    public T Invoke<T>(Func<T> func)
    {
        var dispatcher = Application.Current?.Dispatcher;
        return dispatcher == null || dispatcher.CheckAccess() ? func() : dispatcher.Invoke(func);
    }
}
