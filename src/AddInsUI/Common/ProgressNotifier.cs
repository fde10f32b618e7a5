/*
 * Adapts a callback to IProgress<T>, so each Report call runs the stored callback at once, on the
 * calling thread, with the reported value.
 */
using System;

namespace AddIns.UI.Common
{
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
}
