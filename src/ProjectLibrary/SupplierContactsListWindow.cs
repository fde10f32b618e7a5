/*
 * Lists a supplier's contacts and lets the user add or edit them. Load must come first: it sets
 * oSupplier and uses the supplier's Contacts as the items. Add creates a contact through the
 * supplier, opens its properties and adds it if confirmed. Opening an item and the context menu
 * commands go to Properties or Add.
 */
#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using Languages;
using Functions = XSharp.RT.Functions;

public class SupplierContactsListWindow : DBRecordListWindow
{
	/// <summary>
	/// Null until Load; Add depends on it.
	/// </summary>
	protected internal Supplier oSupplier;

	/// <summary>SupplierContactsListWindow(oOwner, oProject): the contacts' names, positions, phones and e-mail.</summary>
	public SupplierContactsListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		this.ListViewColumFields = new __Array(new __Usual[] { "FirstName", "LastName", "Position", "PhoneWork", "PhoneCell", "Email" });
		this.ListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_FIRST_NAME"), Language.GetLang("LANG_LAST_NAME"), Language.GetLang("LANG_POSITION"), Language.GetLang("LANG_PHONE_WORK"), Language.GetLang("LANG_PHONE_CELL"), Language.GetLang("LANG_EMAIL") });
		this.ListViewColumWidth = new __Array(new __Usual[] { 15, 20, 15, 12, 12, 25 });
		this.ListViewColumType = new __Array(new __Usual[] { "C", "C", "C", "C", "C", "C" });
		BuildListView();
		oListView.ContextMenu = new __Usual(new ContextMenu(new __Array(new __Usual[] { 1204, 1202 }), new __Usual(oProject), 4, 3));
	}
	
	public override void Add(DBRecord oItem)
	{
		// The contact comes from the supplier, not from oItem.
		SupplierContact oSupplierContact = oSupplier.AddContact();
		// A supplier that is not yet saved gets a message instead of a new contact.
		if (this.oSupplier.IsNew)
		{
			Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_CONTACT"), Language.GetLang("LANG_SAVE_SUPPLIER_FIRST"), this);
			return;
		}
		else
		{
			// Properties returns the edited contact, or an empty value when the user backs out;
			// only a returned contact is added.
			oSupplierContact = (SupplierContact) this.Properties(oSupplierContact);
			if (!Functions.Empty((object) oSupplierContact))
			{
				base.Add(oSupplierContact);
			}
		}
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual void AddMenuCommand(params __Usual[] _) {
		Add(null);
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual void PropertiesMenuCommand(params __Usual[] _) {
		Properties(null);
	}
	
	public override void DoOpen(DBRecord oItem)
	{
		Properties(oItem);
	}
	
	public virtual bool Load(Supplier oSupplier, bool lForceReload)
	{
		if (Functions.Empty((object) oSupplier))
		{
			return (false);
		}

		// The list works on the supplier's own Contacts collection; RefreshListView redraws it.
		this.aItems = oSupplier.Contacts;
		this.oSupplier = oSupplier;
		this.RefreshListView();
		
		return (true);
	}
}
