/*
 * Shows one replaceable line of progress text in a dialog; ExecModal returns NIL without running
 * any modal loop.
 */
using XSharp;
using VO;

public class ProgressDialog : DialogWindow
{
    protected FixedText oFT;

    public ProgressDialog(object oOwner, object xResourceID, object lModal)
        : base(oOwner, xResourceID, lModal)
    {
    }

    public virtual void AppendProgress(string cText)
    {
        // Replaces the previous text rather than adding to it.
        oFT.TextValue = cText;
        VOGUIClasses.Functions.ApplicationExec(1);
    }

    public override __Usual ExecModal(params __Usual[] args)
    {
        return __Usual._NIL;
    }
}
