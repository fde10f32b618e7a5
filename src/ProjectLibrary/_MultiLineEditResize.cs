/*
 * Adds line-count tracking to _MultiLineEdit. After a text assignment or a key release, it
 * compares LineCount with the last count it stored. When the count differs, it reports the new
 * count to the GUIElementMultiLine supplied through GUIElement, which must be set before either
 * path runs.
 */
using XSharp;
using VO;
using Xs = XSharp;

public class _MultiLineEditResize : _MultiLineEdit
{
    public _MultiLineEditResize(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
        : base(oOwner, nId, oPoint, oDimension, kStyle)
    {
    }

    protected int nPrevLineCount;
    protected bool lValueAssigned;
    protected GUIElementMultiLine oMLE;
#pragma warning disable 162
    #region implementation
    public virtual GUIElementMultiLine GUIElement
    {
        set
        {
            oMLE = value;
        }
    }


    public override __Usual TextValue
    {
        set
        {
            base.TextValue = value;
            _CheckLineCountChange();
            lValueAssigned = true;
        }
    }


    public virtual void _CheckLineCountChange(params __Usual[] a)
    {
        int nNewLineCount = this.LineCount;
        // Empty is true for 0, so while the stored count is zero every call reports. For example,
        // a previous count of 0 and a new count of 0 still calls LineCountChanged(0).
        if (Xs.RT.Functions.Empty(nPrevLineCount) || nPrevLineCount != nNewLineCount)
        {
            nPrevLineCount = nNewLineCount;
            oMLE.LineCountChanged(nNewLineCount);
        }
    }


    public override __Usual KeyUp(params __Usual[] a)
    {
        var oKeyEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        // The base runs first, so text copied back by the F2 dialog is counted in the same key
        // release.
        var r = base.KeyUp(oKeyEvent);
        _CheckLineCountChange();
        return r;
    }


    public override __Usual Resize(params __Usual[] a)
    {
        var oResizeEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        return base.Resize(oResizeEvent);
    }
    #endregion
#pragma warning restore 162
}
