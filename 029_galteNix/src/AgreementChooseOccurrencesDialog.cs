using Library_XSharp;
using XSharp;
using VO;
using static XSharp.RT.Functions;

using Torvoza.Galtenix.Classes;

/// <exclude />
public class AgreementChooseOccurrencesDialog : VO.DialogWindow
{
    protected Project oProject;
    protected AgreementChooseAOWin oArticleWin;
    protected AgreementChooseOIRWin oOccurrenceWin;
    protected OKCancelButtonDrawer oBD;
    protected __Array aChecedItems;

    public virtual __Array Occurrences
    {
        get { return aChecedItems; }
    }

    /// <summary>
    /// Does nothing if the occurrence window has not been created yet.
    /// </summary>
    public virtual void AggregatedOccurrenceChanged(Occurrence oO)
    {
        if (!Empty(oOccurrenceWin))
        {
            oOccurrenceWin.Load(oO, false);
        }
    }

    public virtual __Usual Cancel(params __Usual[] args)
    {
        EndDialog(0);
        return __Usual._NIL;
    }

    /// <summary>
    /// Occurrences stays unset unless OK is pressed, so read it only after a result of 1.
    /// </summary>
    public virtual __Usual OK(params __Usual[] args)
    {
        aChecedItems = oArticleWin.ItemsChecked;
        EndDialog(1);
        return __Usual._NIL;
    }
}
