/*
 * Lists the suppliers that have an offer on a tender, one row per offer, with the supplier's
 * address, phone, fax and email and the offer's contact person. The constructor sets ten columns
 * whose field names match the query's output names, and Load fills them for a given tender.
 */
using Torvoza.Galtenix.Classes;

public class SupplierTenderContactsListWindow : ListWindow
{
    protected Project oProject;

    /// <summary>SupplierTenderContactsListWindow(oOwner, oProject): the columns of the suppliers' and contacts' fields Load reads.</summary>
    public SupplierTenderContactsListWindow(object oOwner, Project oProject) : base(oOwner)
    {
        this.oProject = oProject;
        // Each field name must match a column name or alias in Load's query; field names, column
        // names and widths pair up by position.
        this.ListViewColumFields = new XSharp.__Array(new XSharp.__Usual[] { "name", "address", "address2", "phone_1", "fax_1", "email", "contact_name", "phone_work", "phone_cell", "contact_email" });
        this.ListViewColumNames = new XSharp.__Array(new XSharp.__Usual[] { Languages.Language.GetLang("LANG_SUPPLIER"), Languages.Language.GetLang("LANG_ADDRESS"), Languages.Language.GetLang("LANG_ADDRESS") + " 2", Languages.Language.GetLang("LANG_PHONE"), Languages.Language.GetLang("LANG_FAX"), Languages.Language.GetLang("LANG_EMAIL"), Languages.Language.GetLang("LANG_CONTACT_PERSON"), Languages.Language.GetLang("LANG_PHONE_WORK"), Languages.Language.GetLang("LANG_PHONE_CELL"), Languages.Language.GetLang("LANG_EMAIL") });
        this.ListViewColumWidth = new XSharp.__Array(new XSharp.__Usual[] { 25, 25, 20, 12, 12, 20, 25, 12, 12, 20 });
        BuildListView();
    }

    public virtual bool Load(Tender oTender, bool lForceReload)
    {
        if (oTender == null)
        {
            return false;
        }
        string cSql;
        // The LEFT JOIN keeps offers that have no contact. For them contact_name is built from two
        // empty parts, giving a single space; a first name "Ann" with no last name gives "Ann ".
        cSql = "SELECT s.name, s.address, s.address2, s.phone_1, s.fax_1, s.email, " +
            "coalesce(sc.first_name,'')||' '||coalesce(sc.last_name,'') AS contact_name, " +
            "sc.phone_work, sc.phone_cell, sc.email as contact_email " +
            "FROM offer o JOIN supplier s ON (o.supplier_id=s.supplier_id) " +
            "LEFT JOIN supplier_contact sc ON (o.supplier_contact_id=sc.id AND o.supplier_id=sc.supplier_id) " +
            " WHERE o.tender_id=?";
        SQLQuery oSql;
        oSql = new SQLQuery(cSql, new XSharp.__Array(new XSharp.__Usual[] { oTender.ID }), false);
        // A failed query leaves the list as it was and Load still returns true; only a null tender
        // returns false.
        if (oSql.Success)
        {
            FillListView(oSql);
        }
        oSql.Close();
        return true;
    }
}
