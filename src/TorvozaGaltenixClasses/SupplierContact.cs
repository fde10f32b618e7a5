/*
 * Represents one row of supplier_contact, holds its fields in memory and writes them back with an
 * INSERT, DELETE or UPDATE chosen by the lNew and lDeleted flags. Supplier builds these objects
 * from its own queries, calls Load to fill them from the current row, and sets the Supplier
 * back-reference. Save needs that reference to write a new contact's supplier_id. Setters mark the
 * contact changed only when the value differs, and unlike Supplier the getters read the fields
 * directly without MakeValid.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
  public class SupplierContact : DBItem
  {

    /// <summary>
    /// oSupplier is a back-reference set by the owner, and Load never fills it.
    /// </summary>
    protected Supplier oSupplier;
    protected string cFirstName;
    protected string cLastName;
    protected string cPhoneWork;
    protected string cPhoneCell;
    protected string cFax;
    protected string cEmail;
    protected string cNote;
    protected string cPosition;

    /// <summary>
    /// Each string setter compares with StrEquals and sets lHasChanged only on a real change, while
    /// each getter returns the stored field unchanged.
    /// </summary>
    public virtual string Email
    {
      get
      {
        return this.cEmail;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cEmail))
        {
          this.cEmail = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Fax
    {
      get
      {
        return this.cFax;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cFax))
        {
          this.cFax = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string FirstName
    {
      get
      {
        return this.cFirstName;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cFirstName))
        {
          this.cFirstName = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string LastName
    {
      get
      {
        return this.cLastName;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cLastName))
        {
          this.cLastName = cValue;
          this.lHasChanged = true;
        }
      }
    }
    /// <summary>
    /// First and last name are joined with one space. For example, "X" and "Y" give "X Y", and an
    /// empty last name leaves a trailing space, as in "X ".
    /// </summary>
    public override string Name
    {
      get
      {
        return  this.cFirstName + " " + this.cLastName;
      }
    }
    public virtual string Note
    {
      get
      {
        return this.cNote;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cNote))
        {
          this.cNote = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string PhoneCell
    {
      get
      {
        return this.cPhoneCell;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cPhoneCell))
        {
          this.cPhoneCell = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string PhoneWork
    {
      get
      {
        return this.cPhoneWork;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cPhoneWork))
        {
          this.cPhoneWork = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Position
    {
      get
      {
        return this.cPosition;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cPosition))
        {
          this.cPosition = cValue;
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
      set
      {
        // Assigning the supplier does not set lHasChanged, and Save's UPDATE does not write
        // supplier_id, so moving an existing contact to another supplier is not stored.
        this.oSupplier = value;
      }
    }

    /// <summary>
    /// Id and project go to the base constructor. Each string field is then defaulted to "", so a
    /// contact built by AddContact starts with empty values instead of null.
    /// </summary>
    public SupplierContact(int nId, Project oProject) : base(nId, oProject)
    {
        cFirstName = cFirstName ?? "";
        cLastName = cLastName ?? "";
        cPhoneWork = cPhoneWork ?? "";
        cPhoneCell = cPhoneCell ?? "";
        cFax = cFax ?? "";
        cEmail = cEmail ?? "";
        cNote = cNote ?? "";
        cPosition = cPosition ?? "";
    }

    /// <summary>
    /// Reads only the contact columns of the current row and sets neither nID nor the supplier. It
    /// leaves lHasChanged as it was. Supplier calls it with both plain supplier_contact queries and
    /// joined tender-group queries, so each of these column names has to exist in both.
    /// </summary>
    public override bool Load(SQLQuery oQuery)
    {
      bool RETURN = false;
      cFirstName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("first_name"));
      cLastName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("last_name"));
      this.cPhoneCell = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("phone_cell"));
      this.cPhoneWork = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("phone_work"));
      this.cFax = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("fax"));
      this.cEmail = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("email"));
      this.cNote = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("note"));
      this.cPosition = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("position"));
      RETURN = true;
      return RETURN;
    }

    /// <summary>
    /// Uses the same flag order as Supplier.Save: new first, then deleted, and otherwise an UPDATE
    /// regardless of lHasChanged. Success clears lNew and lHasChanged, and lDeleted is kept.
    /// </summary>
    public override bool Save()
    {
      bool RETURN = false;
      SQLQuery oQuery;
      if (this.lNew)
      {
        // The id comes from supplier_contact_id_seq before the INSERT. If the sequence query
        // fails, Save returns false and nID is unchanged.
        oQuery = new SQLQuery("SELECT nextval(?)", new __Array(){(__Usual)"supplier_contact_id_seq"});
        if (!oQuery.Success)
        {
          oQuery.Close();
          return RETURN;
        }
        this.nID = XSharp.RT.Functions.AsLong((__Usual)Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(1)));
        oQuery.Close();
        // oSupplier must be set before a new contact is saved, because its ID fills supplier_id.
        // The flag array has ten entries, false for id and supplier_id and true for the other
        // eight.
        oQuery = new SQLQuery("INSERT INTO supplier_contact (id, supplier_id, first_name, last_name, phone_work, phone_cell, fax, email, note,position) VALUES (?,?,?,?,?,?,?,?,?,?)",
                                new XSharp.__Array(new XSharp.__Usual[]{
                                    (XSharp.__Usual)this.nID,
                                    (XSharp.__Usual)this.oSupplier.ID,
                                    (XSharp.__Usual)this.cFirstName,
                                    (XSharp.__Usual)this.cLastName,
                                    (XSharp.__Usual)this.cPhoneWork,
                                    (XSharp.__Usual)this.cPhoneCell,
                                    (XSharp.__Usual)this.cFax,
                                    (XSharp.__Usual)this.cEmail,
                                    (XSharp.__Usual)this.cNote,
                                    (XSharp.__Usual)this.cPosition}),
                                (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[]{
                                    (XSharp.__Usual)false,
                                    (XSharp.__Usual)false,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true,
                                    (XSharp.__Usual)true
                                }));
      }
      else
        if (this.lDeleted)
          oQuery = new SQLQuery("DELETE FROM supplier_contact WHERE id=?", new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)this.nID}), (XSharp.__Usual)false);
        else
          oQuery = new SQLQuery("UPDATE supplier_contact SET first_name=?, last_name=?, phone_work=?, phone_cell=?, fax=?, email=?, note=?, Position=? WHERE id=?", new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)this.cFirstName, (XSharp.__Usual)this.cLastName, (XSharp.__Usual)this.cPhoneWork, (XSharp.__Usual)this.cPhoneCell, (XSharp.__Usual)this.cFax, (XSharp.__Usual)this.cEmail, (XSharp.__Usual)this.cNote, (XSharp.__Usual)this.cPosition, (XSharp.__Usual)this.nID}), (XSharp.__Usual)true);
      // After a failure the flags stay set, so the next Save repeats the same branch, and for a
      // new contact it draws a fresh id from the sequence.
      bool lSuccess = oQuery.Success;
      oQuery.Close();
      if (lSuccess)
      {
        this.lNew = false;
        this.lHasChanged = false;
      }
      RETURN = lSuccess;
      return RETURN;
    }
  }
}
