/*
 * Tracks progress as plain counters with no window, for use where an IProgress is needed but
 * nothing should be shown; any text passed to it is ignored.
 */
using Frontend.Infrastructure;

public class DebugProgress : IProgress
{
    private int nProgress;
    private int nTo;
    private int nUnitSize;

    public DebugProgress()
    {
    }

    public virtual void Initialize(int nFrom, int nTo, int nUnitSize)
    {
        nProgress = nFrom;
        this.nTo = nTo;
        this.nUnitSize = nUnitSize;
    }

    public virtual void AdvanceAndProgress(string cText)
    {
        // Each advance adds the unit size set by Initialize; before Initialize that is zero, so
        // the position does not move.
        nProgress += nUnitSize;
    }

    public virtual void IncrementProgressBy(int nDifference)
    {
        nProgress += nDifference;
    }

    public virtual void AppendProgress(string cText)
    {
    }

    public virtual int Capacity
    {
        get { return this.nTo; }
    }

    public virtual int CurrentProgress
    {
        get { return this.nProgress; }
    }

    public virtual int Position
    {
        get { return this.nProgress; }
        set { this.nProgress = value; }
    }
}
