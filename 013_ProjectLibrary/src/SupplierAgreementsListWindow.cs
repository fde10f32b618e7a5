#pragma warning disable 1591
using XSharp;
using System.Windows.Forms;
using VO;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using Functions = XSharp.RT.Functions;

/// <summary>
/// Read-only list of a supplier's agreements with their tenders.
/// </summary>
public class SupplierAgreementsListWindow : ListWindow
{
	protected internal Project oProject;
	
	public virtual bool Load(Supplier oSupplier, bool lForceReload)
	{
		// An empty supplier leaves the list as it is and returns false.
		if (Functions.Empty((object) oSupplier))
		{
			return (false);
		}

		SQLQuery oRS = new SQLQuery("SELECT tender_no, t.name as tender_name, a.agreement_date as agreement_date, a.no as agreement_no, a.name as agreement_name FROM agreement a JOIN tender t USING (tender_id) WHERE a.supplier_id=?", new __Array(new __Usual[] {((DBRecord) oSupplier).ID}), false);
		this.FillListView(oRS);
		((QueryLegacyResult) oRS).Close();
		
		return (true);
	}
}
