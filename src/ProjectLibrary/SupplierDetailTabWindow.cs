/*
 * Tab window for one supplier: the supplier form as first tab, then lists of its agreements,
 * tender groups, systems, components, standard components and contacts. The tabs stay disabled
 * until Load gets a supplier. An empty Load disables them again, makes the window read-only and
 * clears the heading. Notify passes add and change events for suppliers to the owner.
 * TabSelectionChanging offers to save unsaved edits when the user leaves the supplier form.
 */
#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using Languages;
using Functions = XSharp.RT.Functions;

public class SupplierDetailTabWindow : DbItemTabWindow
{
	/// <summary>
	/// The supplier form page, kept so it is added as the first tab.
	/// </summary>
	protected internal SupplierDetailWindow oDetailWin;

	/// <summary>
	/// SupplierDetailTabWindow(oOwner, oProject): the supplier form as the detail tab (DETAIL), then
	/// its agreements, tender groups, the TDB systems, components and standard components it
	/// delivers, and its contacts (each page the list of its class, named by it); it starts
	/// disabled until a supplier is loaded.
	/// </summary>
	public SupplierDetailTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		oDetailWin = new SupplierDetailWindow(this, oProject);
		oTabControl.AppendTab(h._detail, Languages.Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
		oTabControl.AppendTab(new __Symbol("SUPPLIERAGREEMENTSLISTWINDOW"), Languages.Language.GetLang("LANG_AGREEMENT"), new SupplierAgreementsListWindow(this, oProject), 0);
		oTabControl.AppendTab(new __Symbol("SUPPLIERTENDERGROUPLISTWINDOW"), Languages.Language.GetLang("LANG_TENDER_GROUP"), new SupplierTenderGroupListWindow(this, oProject), 0);
		oTabControl.AppendTab(new __Symbol("SUPPLIERTDBSYSTEMOCCURRENCESLISTWINDOW"), Languages.Language.GetLang("LANG_SYSTEMS"), new SupplierTdbSystemOccurrencesListWindow(this, oProject), 0);
		oTabControl.AppendTab(new __Symbol("SUPPLIERTDBCOMPONENTOCCURRENCESLISTWINDOW"), Languages.Language.GetLang("LANG_COMPONENTS"), new SupplierTdbComponentOccurrencesListWindow(this, oProject), 0);
		oTabControl.AppendTab(new __Symbol("SUPPLIERTDBSTANDARDCOMPONENTOCCURRENCESLISTWINDOW"), Languages.Language.GetLang("LANG_STANDARD_COMPONENTS"), new SupplierTdbStandardComponentOccurrencesListWindow(this, oProject), 0);
		oTabControl.AppendTab(new __Symbol("SUPPLIERCONTACTSLISTWINDOW"), Languages.Language.GetLang("LANG_CONTACT_PERSON"), new SupplierContactsListWindow(this, oProject), 0);
		// Disabled until a supplier is loaded.
		oTabControl.Disable();
	}
	
	[ClipperCallingConvention(new string[] { "oItem", "lForceReload" })]
		public override bool Load(params __Usual[] _p) {
		var oItem = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		Supplier oSupplier = (Supplier) __Usual.ToObject(oItem);
		if (Functions.Empty((object) oSupplier))
		{
			oTabControl.Disable();
			this.SetReadOnly(true);
			oHeading.TextValue = "";
			return false;
		}
		oHeading.TextValue = oSupplier.Name;
		// Enabling and the read-only decision happen only when the tabs go from disabled to
		// enabled; later loads keep the state they found.
		if (Library_XSharp.Functions.Control_IsDisabled(oTabControl))
		{
			oTabControl.Enable();
			// Editable when TenderRights is at most 1 or TdbRights at most 2, e.g. 3 and 2 gives
			// editing, 2 and 3 does not.
			if (((int) oProject.User.TenderRights <= 1) || ((int) oProject.User.TdbRights <= 2))
			{
				this.SetReadOnly(false);
			}
		}
		// Always passes false for lForceReload, whatever the caller gave.
		return base.Load(oItem, false);
		
	}
	
	[ClipperCallingConvention(new string[] { "sEvent", "oItem" })]
		public virtual __Usual Notify(params __Usual[] _p) {
		var sEvent = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		var oItem = (_p != null ? _p.Length : 0) > 1 ? _p[1] : __Usual._NIL;
		// Events about anything other than a Supplier are ignored.
		if (!Functions.IsInstanceOf(__Usual.ToObject(oItem), "Supplier"))
		{
			return __Usual._NIL;
		}
		// The owner must have both methods; an owner with only one of them gets neither call.
		if ((Functions.IsMethod(__Usual.ToObject(this.Owner), "SupplierChanged")) && (Functions.IsMethod(__Usual.ToObject(this.Owner), "AddSupplier")))
		{
			// The ADD event goes to AddSupplier; any other event goes to SupplierChanged.
			if (sEvent == (__Usual) new __Symbol("ADD"))
			{
				Functions.Send(this.Owner, "AddSupplier", oItem);
			}
			else
			{
				Functions.Send(this.Owner, "SupplierChanged", oItem);
			}
		}
		return __Usual._NIL;
		
	}
	
	[ClipperCallingConvention(new string[] { "oCNE" })]
		public override __Usual TabSelectionChanging(params __Usual[] _p) {
		var oCNE = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		// Checks whether the page being left is the supplier form.
		if (Functions.IsInstanceOfUsual(oTabControl.SelectedTabPage, "SupplierDetailWindow"))
		{
			SupplierDetailWindow oSupplier = (SupplierDetailWindow) __Usual.ToObject(oTabControl.SelectedTabPage);
			if (oSupplier.HasChanged)
			{
				// Yes saves the form; No leaves the edits unsaved. The tab change goes ahead
				// either way.
				if (Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_SAVE"), Language.GetLang("LANG_CONFIRM_SAVE"), this))
				{
					oSupplier.Save();
				}
			}
		}
		return base.TabSelectionChanging(oCNE);
	}
	
}
