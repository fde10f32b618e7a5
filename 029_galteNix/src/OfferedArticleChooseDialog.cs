using Library_XSharp;
using XSharp;
using Torvoza.Galtenix.Classes;

public class OfferedArticleChooseDialog : VO.DialogWindow
{
    protected Project oProject;
    protected OfferedArticleListWindow oListWin;
    protected OKCancelButtonDrawer oBD;
    protected OfferedArticle oSelectedItem;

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
