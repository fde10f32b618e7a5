/*
 * Serves as the base list for tender group–supplier relations. It limits deletion by the user's
 * TenderRights and lets a full-access user change a relation's contact person. Opening a row leads
 * to the same contact edit. SetContactPerson builds a combo box of the supplier's contacts and
 * writes the choice into the relation without saving it. Callers save the relation themselves.
 */
using System.Windows.Forms;
using XSharp;
using Domain;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes


public class SupplierTenderGroupRelationListWndow : DBRecordListWindow
{
    public SupplierTenderGroupRelationListWndow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    public override void Delete(params __Usual[] args)
    {
        // Deletion happens only when TenderRights is at most 1.
        if ((int)oProject.User.TenderRights > 1)
            return;

        base.Delete();
    }

    public virtual void PropertiesMenuCommand()
    {
        if (oProject.User.TenderRights == PermissionLevel.FullAccess)
        {
            var oTGSR = (TenderGroupSupplierRelation)GetSelectedDBRecord();
            if (!XSharp.RT.Functions.Empty(oTGSR))
            {
                SetContactPerson(oTGSR);
                oTGSR.Save();
            }

            // The list is refreshed even when no row was selected, as long as the rights check
            // passed.
            RefreshListView();
        }
    }

    public override void DoOpen(DBRecord oDBRecord)
    {
        PropertiesMenuCommand();
    }

    public virtual void SetContactPerson(TenderGroupSupplierRelation oTGSR)
    {
        var oDrawer = new DynamicGUIDrawer();
        var aContacts = oTGSR.Supplier.Contacts;
        var uContacts = XSharp.RT.Functions.ALen(aContacts);
        // Each entry of the array from Contacts is overwritten in place with a {name, contact}
        // pair, the shape the combo box takes as label and value.
        for (var ui = 1; ui <= uContacts; ui++)
        {
            var oContact = aContacts[ui - 1];
            aContacts[ui - 1] = new __Array(new __Usual[] { XSharp.RT.Functions.IVarGet(__Usual.ToObject(oContact), "name"), oContact });
        }

        // A blank first choice with a NIL value lets the user clear the contact.
        var aChoices = Library_XSharp.Functions.ArrayMerge(
            new __Array(new __Usual[] { new __Array(new __Usual[] { "", __Usual._NIL }) }), aContacts);

        oDrawer.Add(Languages.Language.GetLang("LANG_CONTACT_PERSON"),
            new GUIElementComboBox(aChoices));

        var oDialog = new DynamicGUIDialog(this,
            1,
            oTGSR.TenderGroup.Name,
            oDrawer,
            __Usual._NIL,
            __Usual._NIL,
            true,
            (__Array)null,
            (__Array)null);
        oDialog.Show();

        if (oDialog.Result == 1)
        {
            // Picking the blank choice sets Contact to null. Cancelling, with a Result other than
            // 1, leaves the current contact unchanged.
            if (XSharp.RT.Functions.Empty(oDialog.Values[0]))
            {
                oTGSR.Contact = null;
                return;
            }
            oTGSR.Contact = (SupplierContact)__Usual.ToObject(oDialog.Values[0]);
        }
    }
}
