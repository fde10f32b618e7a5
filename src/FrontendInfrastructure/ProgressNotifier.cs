using System;

namespace Frontend.Infrastructure;

/// <summary>
/// Adapts a callback to IProgress; Report runs it on the caller's thread, with no context capture.
/// </summary>
public class ProgressNotifier<T> : IProgress<T>
{
    private readonly Action<T> updateCallback;

    public ProgressNotifier(Action<T> updateCallback)
    {
        this.updateCallback = updateCallback;
    }

    public void Report(T value)
    {
        updateCallback.Invoke(value);
    }
}
