using Torvoza.Galtenix.Classes;

public class TenderAnnouncmentWindow : ExportSplitWindow
{
    protected TenderAnnouncmentListWindow oAnnouncments;
    protected SupplierTenderContactsListWindow oSentTo;

    /// <summary>
    /// TenderAnnouncmentWindow(oOwner, oProject): the tender's announcements above the suppliers it
    /// was sent to (those with an offer, with their contact).
    /// </summary>
    public TenderAnnouncmentWindow(object oOwner, Project oProject) : base(oOwner)
    {
        this.Layout = new VO.Dimension(1, 2);
        oAnnouncments = new TenderAnnouncmentListWindow(this, oProject);
        oSentTo = new SupplierTenderContactsListWindow(this, oProject);
        this.SetPaneClient(oAnnouncments, 1);
        this.SetPaneClient(oSentTo, 2);
    }

    /// <summary>
    /// Both child lists are given the force flag, so a tender that is already shown is only
    /// reloaded when forced. If the announcements fail, the sent-to list is not loaded.
    /// </summary>
    public virtual bool Load(Tender oItem, bool lForceReload)
    {
        bool lOk = true;
        if (oAnnouncments != null)
        {
            lOk = oAnnouncments.Load(oItem, lForceReload);
        }
        if (oSentTo != null)
        {
            lOk = lOk && oSentTo.Load(oItem, lForceReload);
        }
        return lOk;
    }

    public virtual bool Save(params XSharp.__Usual[] args)
    {
        return true;
    }
}
