/*
 * Lists the announcements of one tender with date, announcer and reference, and opens a properties
 * dialog to add or view them. Load points the list at a tender's announcement collection. Add
 * needs that tender to be set first, since the new announcement is built for it.
 */
using Torvoza.Galtenix.Classes;

public class TenderAnnouncmentListWindow : DBRecordListWindow
{
    protected Tender oTender;

    /// <summary>TenderAnnouncmentListWindow(oOwner, oProject): the tender's announcements (date, announcer, reference).</summary>
    public TenderAnnouncmentListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.ListViewColumFields = new XSharp.__Array(new XSharp.__Usual[] { "AnnouncementDate", "Announcer", "Reference" });
        this.ListViewColumNames = new XSharp.__Array(new XSharp.__Usual[] { Languages.Language.GetLang("LANG_DATE"), Languages.Language.GetLang("LANG_ANNOUNCER"), Languages.Language.GetLang("LANG_REFERENCE") });
        this.ListViewColumWidth = new XSharp.__Array(new XSharp.__Usual[] { 15, 30, 30 });
        BuildListView();
        oListView.ContextMenu = new XSharp.__Usual(new ContextMenu(new XSharp.__Array(new XSharp.__Usual[] { 1204, 1202 }), new XSharp.__Usual(oProject), 4, 3));
    }

    public override void Add(DBRecord oItem)
    {
        TenderAnnouncement oAnnouncment;

        // The argument is ignored; a new announcement with id 0 is created for the tender set by
        // Load.
        oAnnouncment = new TenderAnnouncement(0, oTender.ID, oProject, oTender);
        oAnnouncment = (TenderAnnouncement)Properties(oAnnouncment);
        // Only a non-null result from Properties is added to the list.
        if (oAnnouncment != null)
        {
            base.Add(oAnnouncment);
        }
    }

    public virtual void AddMenuCommand(params XSharp.__Usual[] args)
    {
        Add(null);
    }

    public virtual void PropertiesMenuCommand(params XSharp.__Usual[] args)
    {
        Properties(null);
    }

    public override void DoOpen(DBRecord oItem)
    {
        // Opening an item shows its properties only for users whose tender rights are at least Read.
        if (oProject.User.TenderRights <= Domain.PermissionLevel.Read)
        {
            Properties(oItem);
        }
    }

    public virtual bool Load(Tender oItem, bool lForceReload)
    {
        // The same tender without the force flag skips the reload.
        if (oTender != null && !lForceReload && oTender == oItem)
        {
            return true;
        }

        // A null tender keeps the previous tender and items, but the list is still refreshed.
        if (oItem != null)
        {
            oTender = oItem;
            aItems = oTender.Announcements;
        }

        RefreshListView();
        return true;
    }
}
