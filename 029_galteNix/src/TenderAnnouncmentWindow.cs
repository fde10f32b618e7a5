using Torvoza.Galtenix.Classes;

public class TenderAnnouncmentWindow : ExportSplitWindow
{
    protected TenderAnnouncmentListWindow oAnnouncments;
    protected SupplierTenderContactsListWindow oSentTo;

    /// <summary>
    /// Both child lists are loaded without forcing, so a tender that is already shown is not
    /// reloaded. If the announcements fail, the sent-to list is not loaded.
    /// </summary>
    public virtual bool Load(Tender oItem, bool lForceReload)
    {
        bool lOk = true;
        if (oAnnouncments != null)
        {
            lOk = oAnnouncments.Load(oItem, false);
        }
        if (oSentTo != null)
        {
            lOk = lOk && oSentTo.Load(oItem, false);
        }
        return lOk;
    }

    public virtual bool Save(params XSharp.__Usual[] args)
    {
        return true;
    }
}
