namespace Frontend.Infrastructure;

/// <summary>
/// A progress display that long work advances one unit at a time, showing a text for each step.
/// </summary>
public interface IProgress
{
    void AdvanceAndProgress(string cText);
}
