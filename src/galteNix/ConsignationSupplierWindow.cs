/*
 * Loads the order's agreement supplier through the base window, after validating the offer and
 * showing its tender contact, then stores the order itself as oItem.
 */
using Torvoza.Galtenix.Classes;
using XSharp;

public class ConsignationSupplierWindow : AbstractSupplierWindow
{
    public override bool Load(DBRecord oItem, bool lForce)
    {
        Agreement agreement = ((Order)oItem).Agreement;
        agreement.Offer.MakeValid(new __Usual[0]);
        this.oContactContainer.Item = agreement.Offer.TenderContact;

        bool result = base.Load(agreement.Supplier, lForce);
        this.oItem = oItem;

        return result;
    }
}
