/*
 * A compact progress dialog with a text line and a bar that serves as an IProgress. Initialize
 * sets the bar's range and unit, and each advance moves the bar and shows the given text.
 */
using XSharp;
using VO;
using Frontend.Infrastructure;

public partial class ProgressBarDialog : ProgressDialog, IProgress
{
    protected ProgressBar oProgressBar;

    /// <summary>
    /// A modeless dialog with the progress text line and the bar below it.
    /// </summary>
    public ProgressBarDialog(__Usual oOwner, int nWidth = 320, int nHeight = 90, bool lModal = false)
        : base(__Usual.ToObject(oOwner), null, lModal)
    {
        this.Size = new Dimension(nWidth, nHeight);
        // The text line is placed at nHeight - 30 and the bar at 10, both inset 10 from each side,
        // so the default width of 320 makes each 300 wide.
        oFT = new FixedText(this, 1, new Point(10, nHeight - 30), new Dimension(nWidth - 20, 20), "");
        oProgressBar = new ProgressBar(this, 2, new Point(10, 10), new Dimension(nWidth - 20, 20));
    }

    public override void AppendProgress(string cText)
    {
        base.AppendProgress(cText);
    }

    // interface IProgress
    public virtual void AdvanceAndProgress(string cText)
    {
        oProgressBar.Advance();
        AppendProgress(cText);
    }

    public virtual void Initialize(int nFrom, int nTo, int nUnitSize)
    {
        Range = new Range(nFrom, nTo);
        UnitSize = nUnitSize;
    }

    public virtual void IncrementProgressBy(int nDifference)
    {
        Position = Position + nDifference;
    }

    public virtual int Position
    {
        get { return oProgressBar.Position; }
        set
        {
            oProgressBar.Position = value;
            // Runs one pass of the application's event handling so the bar repaints and clicks are
            // processed during long work; IncrementProgressBy also goes through this setter.
            VOGUIClasses.Functions.ApplicationExec(1);
        }
    }

    public virtual Range Range
    {
        set { oProgressBar.Range = new __Usual(value); }
    }

    public virtual int UnitSize
    {
        set { oProgressBar.UnitSize = value; }
    }
}
