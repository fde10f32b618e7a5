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

    /// <summary>
    /// OfferChooseOccurrencesDialog(oOwner, oProject, oOffer): the offer's occurrences to offer as a
    /// checkbox list (all checked) over OK and Cancel; OK hands the checked ones on as Occurrences.
    /// </summary>
    public OfferChooseOccurrencesDialog(__Usual oOwner, __Usual oProject, __Usual oOffer)
        : base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
    {
        this.oProject = (Project)__Usual.ToObject(oProject);
        this.oOffer = (Offer)__Usual.ToObject(oOffer);
        Size = new VO.Dimension(600, 500);
        oArticleWin = new OfferChooseAOWin(new __Usual(this), oProject, null);
        oArticleWin.Load(this.oOffer, false);
        oArticleWin.Show();
        oBD = new OKCancelButtonDrawer(this);
    }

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
