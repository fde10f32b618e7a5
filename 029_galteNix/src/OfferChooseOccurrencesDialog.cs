using Library_XSharp;
using XSharp;
using Torvoza.Galtenix.Classes;

public class OfferChooseOccurrencesDialog : VO.DialogWindow
{
    protected Project oProject;
    protected OfferChooseAOWin oArticleWin;
    protected Offer oOffer;
    protected OKCancelButtonDrawer oBD;
    protected __Array aChecedItems;

    //Export
    public virtual __Array Occurrences
    {
        get
        {
            return aChecedItems;
        }
    }

    //Event
    public virtual __Usual Cancel(params __Usual[] a)
    {
        EndDialog(0);
        return __Usual._NIL;
    }

    //Event
    public virtual __Usual OK(params __Usual[] a)
    {
        // Checked items are captured only on OK. After Cancel, Occurrences keeps its previous
        // value.
        this.aChecedItems = oArticleWin.ItemsChecked;
        EndDialog(1);
        return __Usual._NIL;
    }
}
