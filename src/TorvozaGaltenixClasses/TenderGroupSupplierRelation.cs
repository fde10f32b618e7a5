/*
 * Represents one supplier_tendergroup_map row, which links a supplier to a tender group with an
 * optional contact. The supplier and tender-group ids together identify the row, so only the
 * contact can change after construction. Supplier.TenderGroups builds these from a join and marks
 * them as not new.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
  public class TenderGroupSupplierRelation : DBRecord
  {
      /// <summary>A supplier (with its contact, which may be left out) invited to a tender group.</summary>
      public TenderGroupSupplierRelation(__Usual oTenderGroup, __Usual oSupplier, __Usual oContact = default)
      	: base(0, ((DBRecord)__Usual.ToObject(oTenderGroup)).Project)
      {
      	// The base gets id 0 and the tender group's project, so the first argument must hold a
      	// DBRecord.
      	this.oTenderGroup = (TenderGroup)__Usual.ToObject(oTenderGroup);
      	this.oSupplier = (Supplier)__Usual.ToObject(oSupplier);
      	this.oContact = (SupplierContact)__Usual.ToObject(oContact);
      }


    protected TenderGroup oTenderGroup;
    protected SupplierContact oContact;
    protected Supplier oSupplier;

    public virtual SupplierContact Contact
    {
      get
      {
        return this.oContact;
      }
      set
      {
          // The check compares references, so assigning a different object for the same contact
          // row still marks the link changed.
          if (this.oContact != value)
          {
            this.oContact = value;
            this.lHasChanged = true;
          }
      }
    }
    public virtual Supplier Supplier
    {
      get
      {
        return this.oSupplier;
      }
    }
    public virtual TenderGroup TenderGroup
    {
      get
      {
        return this.oTenderGroup;
      }
    }

    /// <summary>
    /// Reads nothing and returns false, because Supplier.TenderGroups builds relations from its own
    /// query.
    /// </summary>
    public override bool Load(SQLQuery oQuery)
    {
      return false;
    }

    /// <summary>
    /// An empty contact is written as 0. A link that is neither new, deleted nor changed returns
    /// true without a query, and success clears all three flags.
    /// </summary>
    public override bool Save()
    {
      SQLQuery oQuery;
      if (this.lNew)
        oQuery = new SQLQuery("INSERT INTO supplier_tendergroup_map (supplier_id, tender_group_id, supplier_contact) VALUES (?,?,?)", new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)this.oSupplier.ID, (XSharp.__Usual)this.oTenderGroup.ID, (XSharp.__Usual)((XSharp.RT.Functions.Empty((object)oContact) ? 0 : oContact.ID)) }), (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)false, (XSharp.__Usual)false, (XSharp.__Usual)true }));
      else
        if (this.lDeleted)
          oQuery = new SQLQuery("DELETE FROM supplier_tendergroup_map WHERE supplier_id=? AND tender_group_id=?", new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)this.oSupplier.ID, (XSharp.__Usual)this.oTenderGroup.ID }), (XSharp.__Usual)false);
        else
          if (this.lHasChanged)
            oQuery = new SQLQuery("UPDATE supplier_tendergroup_map SET supplier_contact=? WHERE supplier_id=? AND tender_group_id=?", new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)(XSharp.RT.Functions.Empty((object)oContact) ? 0 : oContact.ID), (XSharp.__Usual)this.oSupplier.ID, (XSharp.__Usual)this.oTenderGroup.ID }), (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)true, (XSharp.__Usual)false, (XSharp.__Usual)false }));
          else
            return true;
      if (oQuery.Success)
      {
        this.lNew = false;
        this.lDeleted = false;
        this.lHasChanged = false;
        return true;
      }
      return false;
    }
  }
}
