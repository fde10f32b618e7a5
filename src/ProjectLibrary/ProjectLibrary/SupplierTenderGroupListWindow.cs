/*
 * Shows the tender groups linked to one supplier, each row with the group's number, its name and
 * the contact person. AddMenuCommand opens a checkbox tree of tender groups and saves a
 * TenderGroupSupplierRelation for each choice. When the supplier has contacts, the user is asked
 * to pick one through the inherited SetContactPerson. Load must set oSupplier before refreshing or
 * adding, because both read it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes

public class SupplierTenderGroupListWindow : SupplierTenderGroupRelationListWndow
{
    /// <summary>
    /// Stays null until Load is called; RefreshListView and AddMenuCommand dereference it.
    /// </summary>
    protected Supplier oSupplier;

    /// <summary>SupplierTenderGroupListWindow(oOwner, oProject): the supplier's tender groups, each with its contact person.</summary>
    public SupplierTenderGroupListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        // Each column spec is a three-element array. The first two columns read from the
        // TENDERGROUP symbol and the third from CONTACT.
        this.ListViewColumFields = new __Array(new __Usual[] {
            new __Array(new __Usual[] { 2, new __Symbol("TENDERGROUP"), "FullNo" }), new __Array(new __Usual[] { 2, new __Symbol("TENDERGROUP"), "Name" }),
            new __Array(new __Usual[] { 2, new __Symbol("CONTACT"), "Name" }) });
        this.ListViewColumNames = new __Array(new __Usual[] { Languages.Language.GetLang("LANG_NUMBER"), Languages.Language.GetLang("LANG_TENDER_GROUP"), Languages.Language.GetLang("LANG_CONTACT_PERSON") });
        this.ListViewColumWidth = new __Array(new __Usual[] { 10, 30, 25 });
        BuildListView();
        oListView.ContextMenu = new __Usual(new ContextMenu(new __Array(new __Usual[] { 1204 }), new __Usual(oProject), 4, 3));
    }

    public virtual void AddMenuCommand(params __Usual[] args)
    {
        // A supplier that is not yet stored gets an information box asking to save it first, and
        // no tree dialog opens.
        if (oSupplier.IsNew)
        {
            Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_CONTACT"), 
                Languages.Language.GetLang("LANG_SAVE_SUPPLIER_FIRST"), this);
            return;
        }

        var oTreeDialog = new SupplierTenderGroupTreeDialog(this, oProject);
        oTreeDialog.Checkboxes(true);
        oTreeDialog.Show(3);

        // Only a Result of 1 with at least one checked level creates relations.
        if (oTreeDialog.Result == 1 && XSharp.RT.Functions.ALen(oTreeDialog.SelectedLevels) > 0)
        {
            var aItems = oTreeDialog.SelectedLevels;
            var uA = XSharp.RT.Functions.ALen(aItems);

            for (var ui = 1; ui <= uA; ui++)
            {
                var oTenderGroup = (TenderGroup)__Usual.ToObject(aItems[ui- 1]);
                if (!XSharp.RT.Functions.Empty(oTenderGroup))
                {
                    // A type 3 group is expanded: each child that is a tender group gets its own
                    // relation. A type 2 group is linked directly, and other types are skipped.
                    // For example, checking one type 3 group with two tender-group children plus
                    // one type 2 group saves three relations.
                    if (oTenderGroup.Type == 3)
                    {
                        for (var uj = 1; uj <= XSharp.RT.Functions.ALen(oTenderGroup.Children); uj++)
                        {
                            if (XSharp.RT.Functions.IsInstanceOf(__Usual.ToObject(oTenderGroup.Children[uj -1]), (string)h._tendergroup))
                            {
                                var oTGSR = new TenderGroupSupplierRelation(oTenderGroup.Children[uj - 1], oSupplier);
                                // The contact prompt appears only when the supplier has contacts;
                                // otherwise the relation is saved with none.
                                if (XSharp.RT.Functions.ALen(oSupplier.Contacts) > 0)
                                    SetContactPerson(oTGSR);

                                // A row is added only when the save succeeds.
                                if (oTGSR.Save())
                                    Add(oTGSR);
                            }
                        }
                    }
                    else if (oTenderGroup.Type == 2)
                    {
                        var oTGSR = new TenderGroupSupplierRelation(oTenderGroup, oSupplier);
                        if (XSharp.RT.Functions.ALen(oSupplier.Contacts) > 0)
                            SetContactPerson(oTGSR);

                        if (oTGSR.Save())
                            Add(oTGSR);
                    }
                }
            }
        }

        // The dialog is closed and the list reloaded whatever the result, so the rows match the
        // supplier's stored TenderGroups.
        oTreeDialog.Close();
        this.RefreshListView();
    }

    public virtual bool Load(Supplier oSupplier, bool lForceReload)
    {
        // Passing the same supplier again returns true without reloading, whatever lForceReload
        // says.
        if (this.oSupplier == oSupplier)
            return true;

        this.oSupplier = oSupplier;
        aItems = oSupplier.TenderGroups;
        this.RefreshListView();

        return true;
    }

    public override void RefreshListView(params __Usual[] args)
    {
        aItems = oSupplier.TenderGroups;
        base.RefreshListView();
    }

    public override bool Remove(DBRecord o)
    {
        // An empty record falls back to deleting the current selection, and the method reports
        // success.
        if (XSharp.RT.Functions.Empty(o))
        {
            base.Delete();
            return true;
        }

        return base.Remove(o);
    }
}
