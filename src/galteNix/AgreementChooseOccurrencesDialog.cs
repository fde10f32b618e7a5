/*
 * A modal dialog that pairs an article chooser with an occurrence chooser over OK and Cancel
 * buttons. Checking or selecting an article reloads the occurrence list for it. OK stores the
 * article window's checked items for the Occurrences property.
 */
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

    /// <summary>
    /// AgreementChooseOccurrencesDialog(oOwner, oProject, oAgreement): the agreement's offered
    /// articles as a checkbox list over the room occurrences of the selected one, over OK and
    /// Cancel; OK hands the checked ones on as Occurrences.
    /// </summary>
    public AgreementChooseOccurrencesDialog(__Usual oOwner, __Usual oProject, __Usual oAgreement)
        : base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
    {
        this.oProject = (Project)__Usual.ToObject(oProject);
        Size = new VO.Dimension(600, 600);
        oArticleWin = new AgreementChooseAOWin(new __Usual(this), oProject, null);
        oOccurrenceWin = new AgreementChooseOIRWin(new __Usual(this), oProject, null);
        // The windows are linked before the articles load, so occurrence-window events can always
        // reach the article window's flag.
        oOccurrenceWin.AccumulatedWin = oArticleWin;
        oArticleWin.Load((DBItem)__Usual.ToObject(oAgreement), false);
        oArticleWin.Show();
        oOccurrenceWin.Show();
        oBD = new OKCancelButtonDrawer(this);
    }

    public virtual __Array Occurrences
    {
        // This is only assigned in OK, so after Cancel it stays unassigned.
        get { return aChecedItems; }
    }

    public virtual void AggregatedOccurrenceChanged(Occurrence oO)
    {
        // The guard covers a call arriving before the occurrence window exists.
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

    public virtual __Usual OK(params __Usual[] args)
    {
        aChecedItems = oArticleWin.ItemsChecked;
        EndDialog(1);
        return __Usual._NIL;
    }
}
