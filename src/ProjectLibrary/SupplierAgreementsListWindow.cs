/*
 * Lists the agreements made with one supplier, with the tender each belongs to. The columns are
 * fixed in the constructor. Load runs the query for the supplier's id each time, fills the list
 * and closes the query.
 */
#pragma warning disable 1591
using XSharp;
using System.Windows.Forms;
using VO;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;

using Functions = XSharp.RT.Functions;

public class SupplierAgreementsListWindow : ListWindow
{
	protected internal Project oProject;

	/// <summary>SupplierAgreementsListWindow(oOwner, oProject): the columns of the fields Load reads.</summary>
	public SupplierAgreementsListWindow(object oOwner, Project oProject) : base(oOwner)
	{
		this.oProject = oProject;
		this.ListViewColumFields = new __Array(new __Usual[] { "tender_no", "tender_name", "agreement_date", "agreement_no", "agreement_name" });
		this.ListViewColumNames = new __Array(new __Usual[] { Languages.Language.GetLang("LANG_TENDER_NO"), Languages.Language.GetLang("LANG_TENDER"), Languages.Language.GetLang("LANG_DATE"), Languages.Language.GetLang("LANG_AGREEMENT_NO"), Languages.Language.GetLang("LANG_AGREEMENT") });
		this.ListViewColumWidth = new __Array(new __Usual[] { 10, 25, 10, 10, 25 });
		BuildListView();
	}
	
	public virtual bool Load(Supplier oSupplier, bool lForceReload)
	{
		// An empty supplier returns false and leaves the list as it was.
		if (Functions.Empty((object) oSupplier))
		{
			return (false);
		}

		// Agreements are joined to tenders on tender_id. The aliases match the column fields set
		// above, and the supplier id goes in as a parameter.
		SQLQuery oRS = new SQLQuery("SELECT tender_no, t.name as tender_name, a.agreement_date as agreement_date, a.no as agreement_no, a.name as agreement_name FROM agreement a JOIN tender t USING (tender_id) WHERE a.supplier_id=?", new __Array(new __Usual[] {oSupplier.ID}), false);
		this.FillListView(oRS);
		oRS.Close();
		
		return (true);
	}
}
