namespace Integration.Concepts.Syncing.Executer
{
    /// <summary>
    /// How far a sync run is: the items handled of all items it handles.
    /// </summary>
    public class SyncExecuterProgress
    {
        public SyncExecuterProgress(int step, int steps)
        {
            Step = step;
            Steps = steps;
        }

        public int Step { get; }

        public int Steps { get; }

        /// <summary>
        /// 0 to 100; a run with nothing to handle is done.
        /// </summary>
        public double Percentage => Steps == 0 ? 100d : 100d * Step / Steps;
    }
}
