using System.Collections.Concurrent;


namespace Desktop.Common.GaltenixLog.LogHandling
{
    /// <summary>
    /// The latest log lines of this process (debug builds collect them), oldest first; at most
    /// Capacity lines are kept.
    /// </summary>
    public static class LogQueue
    {
        public const int Capacity = 1000;

        private static readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();

        public static void Add(string line)
        {
            Lines.Enqueue(line);
            while (Lines.Count > Capacity && Lines.TryDequeue(out _))
            {
            }
        }


    }
}
