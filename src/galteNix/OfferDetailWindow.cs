/*
 * Lets the user choose an offer's tender contact from the contacts of its supplier. The
 * constructor draws one combo element. Load fills it with a blank entry plus a name and ID pair
 * for each contact, and selects the current contact. Save maps the chosen ID back to a contact
 * object. Load clears lHasChanged, so filling the combo does not count as an edit, and Save writes
 * the contact only after a change.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

public class OfferDetailWindow : DBItemDetailWindow
{
    private static readonly __Symbol symComboBox = new __Symbol("COMBOBOX");

    protected GUIElementComboBox oContactList;

    /// <summary>
    /// OfferDetailWindow(oOwner, oProject): the offer's contact person, chosen among its supplier's
    /// contacts (Load fills the choices, Save sets the offer's TenderContact).
    /// </summary>
    public OfferDetailWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        oContainer = new GUIElementDBItemContainer();
        oContactList = new GUIElementComboBox(new __Array(new __Usual[0]), 4, new VO.Dimension(300, 20), __Usual._NIL, false);
        var oDrawer = new DynamicGUIDrawer();
        oDrawer.Add(Languages.Language.GetLang("LANG_SUPPLIER_CONTACT_TO_OFFER"), new __Usual(oContactList));
        this.Draw(new __Usual(oDrawer), new __Usual(new VO.Point(15, this.CanvasArea.Top - 15)), 1, new __Usual(new __Array()));
    }

    //Load method
    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        bool l;
        __Array aContacts;
        __Array aCons = new __Array(new __Usual[0]);

        // The base load runs first, so its result is returned even when the contact fields are
        // skipped for an empty item.
        l = base.Load(oItem, lForceReload);

        if (!Empty(oItem))
        {
            Offer oOffer = (Offer)oItem;

            aContacts = oOffer.Supplier.Contacts;
            uint i = ALen(aContacts);

            // The blank entry has a null value. Choosing it leaves the combo value empty, and Save
            // then clears TenderContact.
            AAdd(aCons, new __Array(new __Usual[] { "", new __Usual(null) }));

            SupplierContact oTendCont = oOffer.TenderContact;
            for (uint k = 1; k <= i; k++)
            {
                SupplierContact oCon = (SupplierContact)__Usual.ToObject(aContacts[(int)k - 1]);

                // The offer's own TenderContact object replaces the supplier's copy that has the
                // same ID, so the list shows the name that object holds.
                if (!Empty(oTendCont) && oCon.ID == oTendCont.ID)
                {
                    oCon = oTendCont;
                }

                AAdd(aCons, new __Array(new __Usual[] { oCon.FirstName + " " + oCon.LastName, (__Usual)oCon.ID }));
            }

            // The control may be a combo box or a single-line edit. The edit only shows the
            // current contact's name, and Save writes nothing for it because Save requires a combo
            // box.
            if (IsInstanceOfUsual(new __Usual(oContactList.Control), (string)symComboBox))
            {
                VO.ComboBox oCB = (VO.ComboBox)oContactList.Control;

                oCB.FillUsing(aCons);

                if (!Empty(oTendCont))
                {
                    oCB.Value = (__Usual)oTendCont.ID;
                }
            }
            else
            {
                VO.SingleLineEdit oEdit = (VO.SingleLineEdit)oContactList.Control;
                if (oTendCont != null)
                {
                    string cContact = oTendCont.FirstName + " " + oTendCont.LastName;
                    oEdit.Value = cContact;
                }
                else
                {
                    oEdit.Value = new __Usual(null);
                }
            }

            lHasChanged = false;
        }

        return l;
    }

    //Save method
    public override bool Save(params __Usual[] a)
    {
        int i;
        VO.ComboBox oCombo;
        SupplierContact oContact;
        Offer oOffer = (Offer)oItem;

        // Nothing is written unless the offer exists, the window changed and the control is a
        // combo box.
        if (!Empty(oOffer) && lHasChanged && IsInstanceOfUsual(new __Usual(oContactList.Control), (string)symComboBox))
        {
            oCombo = (VO.ComboBox)oContactList.Control;

            if (!Empty(oCombo.Value))
            {
                __Array aContacts = oOffer.Supplier.Contacts;

                i = 0;
                uint n = ALen(aContacts);
                // A linear search by Id returns a 1-based position. For contacts with IDs 7 and 9
                // and a combo value of 9, i becomes 2 and aContacts[1] is chosen. If the ID is not
                // found, i stays 0 and TenderContact is left as it was.
                for (uint k = 1; k <= n; k++)
                {
                    if (IVarGet(__Usual.ToObject(aContacts[(int)k - 1]), "Id") == oCombo.Value)
                    {
                        i = (int)k;
                        break;
                    }
                }

                if (i > 0)
                {
                    oContact = (SupplierContact)__Usual.ToObject(aContacts[i - 1]);

                    oOffer.TenderContact = oContact;
                }
            }
            else
            {
                oOffer.TenderContact = null;
            }
        }

        // The base save runs in every case, whether or not the contact was written.
        return base.Save();
    }
}
