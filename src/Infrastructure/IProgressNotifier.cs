namespace Infrastructure
{
    /// <summary>
    /// Told the number of steps of a run and each step as it is taken (the IFC syncs report
    /// through it to their dialog's progress bar).
    /// </summary>
    public interface IProgressNotifier
    {
        void StartProgress(int numberOfSteps);

        void Step();
    }
}
