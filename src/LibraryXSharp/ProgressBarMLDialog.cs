using XSharp;
using VO;

/// <summary>
/// Provides a dialog window object to which messages can be sent to be displayed in a MultiLineEdit (Editbox) and/or a progress bar.
/// </summary>
public class ProgressBarMLDialog : DialogWindow
{
    protected PushButton oCancelButton;
    protected bool lAborted;
    protected ProgressBar oProgressBar;
    protected MultiLineEdit oMLE;
    protected bool lApplyLineFeedInAppendProgress;

    /// <summary>
    /// A modeless dialog of the given size with the text box, a progress bar that shows once a
    /// range is set, and a Cancel button that is enabled only with lCancel (else through
    /// EnableCancelButton). With lApplyLineFeed, each appended text goes on a line of its own.
    /// </summary>
    public ProgressBarMLDialog(__Usual oOwner, int nWidth, int nHeight, bool lCancel, bool lApplyLineFeed)
        : base(__Usual.ToObject(oOwner), null, false)
    {
        this.Size = new Dimension(nWidth, nHeight);
        oCancelButton = new PushButton(this, 1, new Point((nWidth - 80) / 2, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
        oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
        oProgressBar = new ProgressBar(this, 2, new Point(10, 40), new Dimension(nWidth - 30, 20));
        oMLE = new MultiLineEdit(this, 3, new Point(10, 70), new Dimension(nWidth - 30, nHeight - 110));
        oMLE.ReadOnly = true;
        oProgressBar.Hide();
        if (!lCancel)
        {
            oCancelButton.Disable();
        }
        lApplyLineFeedInAppendProgress = lApplyLineFeed;
    }

    public virtual bool IsCanceled
    {
        get { return lAborted; }
    }

    public virtual void AdvanceProgress(params __Usual[] args)
    {
        oProgressBar.Advance();
    }

    public virtual void AdvanceProgressSteps(int nSteps)
    {
        oProgressBar.Position = oProgressBar.Position + nSteps;
    }

    public virtual void AppendProgress(string cText)
    {
        // A line break goes only between entries, never before the first text.
        if (lApplyLineFeedInAppendProgress && !XSharp.RT.Functions.Empty(oMLE.TextValue))
        {
            oMLE.TextValue += "\r\n" + cText;
        }
        else
        {
            oMLE.TextValue += cText;
        }

        // The following code will always scroll to the last line in the edit control
        oMLE.ScrollVertical(oMLE.LineCount);
    }

    /// <summary>
    /// Only sets the flag and blocks a second press. Running work has to poll IsCanceled to stop.
    /// </summary>
    public virtual void Cancel(params __Usual[] args)
    {
        this.lAborted = true;
        this.oCancelButton.Disable();
    }

    public virtual void EnableCancelButton(params __Usual[] args)
    {
        this.oCancelButton.Enable();
    }

    public virtual int Position
    {
        set { oProgressBar.Position = value; }
    }

    public virtual string ProgressText
    {
        // Replaces all text, unlike AppendProgress.
        set { oMLE.TextValue = value; }
    }

    public virtual Range Range
    {
        set
        {
            // The bar is shown when a range is set, so it appears once the dialog is used for
            // progress.
            if (!oProgressBar.IsVisible())
            {
                oProgressBar.Show();
            }
            oProgressBar.Range = new __Usual(value);
            // Every new range resets the step to 1.
            oProgressBar.UnitSize = 1;
        }
    }

    /// <summary>
    /// Returns NIL without entering a modal loop; the caller drives the dialog.
    /// </summary>
    public override __Usual ExecModal(params __Usual[] args)
    {
        return __Usual._NIL;
    }
}
