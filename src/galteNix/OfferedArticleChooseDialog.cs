using Library_XSharp;
using XSharp;
using Torvoza.Galtenix.Classes;

public class OfferedArticleChooseDialog : VO.DialogWindow
{
    protected Project oProject;
    protected OfferedArticleListWindow oListWin;
    protected OKCancelButtonDrawer oBD;
    protected OfferedArticle oSelectedItem;

    /// <summary>
    /// OfferedArticleChooseDialog(oOwner, oProject, oOffer): the offer's offered articles (the list
    /// in dialog mode) over OK and Cancel; OK hands the selected one on as ChoosenOfferedArticle.
    /// </summary>
    public OfferedArticleChooseDialog(object oOwner, Project oProject, Offer oOffer)
        : base(oOwner, "IDD_DEFDLG", true)
    {
        this.oProject = oProject;
        Size = new VO.Dimension(700, 500);
        oListWin = new OfferedArticleListWindow(new __Usual(this), new __Usual(oProject), true, null);
        oListWin.Load(oOffer, false);
        oListWin.Show();
        oBD = new OKCancelButtonDrawer(this);
    }

    //Export
    public virtual OfferedArticle ChoosenOfferedArticle
    {
        get
        {
            return oSelectedItem;
        }
    }

    //Event
    public virtual void Cancel(params __Usual[] a)
    {
        EndDialog(0);
    }

    //Event
    public virtual void OK(params __Usual[] a)
    {
        // The selection is read only on OK. After Cancel, ChoosenOfferedArticle keeps whatever it
        // held before.
        oSelectedItem = (OfferedArticle)oListWin.GetSelectedDBRecord();
        EndDialog(1);
    }
}
