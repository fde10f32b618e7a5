/*
 * Represents one row of the supplier table as an editable object. The constructor loads it by id,
 * loads it from a query already on a row, or marks it new, and Save then issues an INSERT, DELETE
 * or UPDATE to match. String properties share one pattern in which setters raise lHasChanged only
 * on a real change. Contacts are read fresh from supplier_contact on every access, while
 * tender-group links are read once through a join and cached in aTenderGroups. AddContact hands
 * back an unsaved contact seeded from the supplier's phone and email.
 */
using System;
using System.Linq;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
  public class Supplier : DBItem
  {

    /// <summary>
    /// The constructor replaces a null in any of these string fields with "", so a new or unloaded
    /// supplier holds empty strings rather than null.
    /// </summary>
    protected string cAdress;
    protected string cAdress2;
    protected string cPhone1;
    protected string cPhone2;
    protected string cFax1;
    protected string cFax2;
    protected string cEmail;
    protected string cHomePage;
    protected string cOrgNo;
    protected string cBusiness;
    protected string cNote;
    protected string cCountry;
    /// <summary>
    /// aTenderGroups holds the TenderGroupSupplierRelation list cached by TenderGroups, and it
    /// counts as not loaded for as long as Empty reports it empty.
    /// </summary>
    protected XSharp.__Array aDocumentation;
    protected XSharp.__Array aComments;
    protected XSharp.__Array aTenderGroups;

    /// <summary>
    /// Every string property has the same shape: the getter calls MakeValid before returning the
    /// field, and the setter assigns only when StrEquals reports a difference.
    /// </summary>
    public virtual string Adress
    {
      get
      {
        MakeValid();
        return this.cAdress;
      }
      set
      {
        string cValue = value;
        // Because of this comparison, writing back the value just read, for example assigning the
        // loaded address again, does not mark the supplier changed.
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cAdress))
        {
          this.cAdress = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Adress2
    {
      get
      {
        MakeValid();
        return this.cAdress2;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cAdress2))
        {
          this.cAdress2 = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Business
    {
      get
      {
        MakeValid();
        return this.cBusiness;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cBusiness))
        {
          this.cBusiness = cValue;
          this.lHasChanged = true;
        }
      }
    }
    /// <summary>
    /// The getter runs a new query on every read and caches nothing, so two reads give two separate
    /// arrays of separate SupplierContact objects. With no matching rows the result is an empty
    /// array, not null.
    /// </summary>
    public virtual XSharp.__Array Contacts
    {
      get
      {
          SQLQuery oQry;
          SupplierContact oContact;
          XSharp.__Array aContacts;
          aContacts = new __Array();
          // Rows are sorted by first_name, so the array follows first names rather than ids.
          oQry = new SQLQuery("SELECT * FROM supplier_contact WHERE supplier_id=? ORDER BY first_name", new __Array(){(__Usual)this.nID}, (__Usual)false);
          while (!oQry.EOF)
          {
            // Each contact gets its row id and is then filled by Load, which does not set the
            // back-reference. The assignment below attaches this supplier so that a later save of
            // the contact can use it.
            oContact = new SupplierContact((int)oQry.FieldGetByName("id"), oProject);
            oContact.Load(oQry);
            oContact.Supplier = this;
            XSharp.RT.Functions.AAdd(aContacts, (__Usual)oContact);
            oQry.Skip(+1);
          }
          oQry.Close();
          return aContacts == null ? null : aContacts;
      }
    }
    public virtual string Country
    {
      get
      {
        MakeValid();
        return this.cCountry;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cCountry))
        {
          this.cCountry = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Email
    {
      get
      {
        MakeValid();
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
    public virtual string Fax1
    {
      get
      {
        MakeValid();
        return this.cFax1;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cFax1))
        {
          this.cFax1 = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Fax2
    {
      get
      {
        MakeValid();
        return this.cFax2;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cFax2))
        {
          this.cFax2 = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string HomePage
    {
      get
      {
        MakeValid();
        return this.cHomePage;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cHomePage))
        {
          this.cHomePage = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Note
    {
      get
      {
        MakeValid();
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
    public virtual string OrgNo
    {
      get
      {
        MakeValid();
        return this.cOrgNo;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cOrgNo))
        {
          this.cOrgNo = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Phone1
    {
      get
      {
        MakeValid();
        return this.cPhone1;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cPhone1))
        {
          this.cPhone1 = cValue;
          this.lHasChanged = true;
        }
      }
    }
    public virtual string Phone2
    {
      get
      {
        MakeValid();
        return this.cPhone2;
      }
      set
      {
        string cValue = value;
        if (!Library_XSharp.Functions.StrEquals((__Usual)cValue, (__Usual)this.cPhone2))
        {
          this.cPhone2 = cValue;
          this.lHasChanged = true;
        }
      }
    }
    /// <summary>
    /// The first use loads the relations and later reads return the cached array. An empty array
    /// still counts as Empty, so a supplier with no tender groups, or one whose query failed,
    /// queries the database again on each read.
    /// </summary>
    public virtual XSharp.__Array TenderGroups
    {
      get
      {
        SQLQuery oQry;
        TenderGroup oTender;
        SupplierContact oContact;
        TenderGroupSupplierRelation oRelation;
        if (XSharp.RT.Functions.Empty((__Usual)this.aTenderGroups))
        {
          this.aTenderGroups = new __Array();
          // The left join keeps a map row even when no matching contact row exists. The database
          // function tendergroup_no(level_id) adds a full_no column to each row.
          oQry = new SQLQuery("SELECT *, tendergroup_no(level_id) as full_no FROM article_tender_structure a JOIN supplier_tendergroup_map b ON a.level_id=b.tender_group_id LEFT JOIN supplier_contact c ON b.supplier_id=c.supplier_id AND b.supplier_contact=c.id WHERE b.supplier_id=?", new __Array(){(__Usual)this.nID}, (__Usual)false);
          bool lSuccess = oQry.Success;
          if (lSuccess)
          {
            while (!oQry.EOF)
            {
              // The tender group is keyed by level_id and given the trimmed name before Load reads
              // the rest of the same row.
              oTender = new TenderGroup(oQry.FieldGetByName("level_id"), (__Usual)XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.AsString(oQry.FieldGetByName("name"))), (__Usual)this.oProject);
              oTender.Load(oQry);
              // When the row's supplier_contact value is NIL, the relation gets no contact.
              // Otherwise a SupplierContact with that id is filled from the same joined row.
              if (oQry.FieldGetByName("supplier_contact") != XSharp.__Usual._NIL)
              {
                oContact = new SupplierContact((int)oQry.FieldGetByName("supplier_contact"), oProject);
                oContact.Load(oQry);
              }
              else
                oContact = null;
              oRelation = new TenderGroupSupplierRelation((__Usual)oTender, (__Usual)this, (__Usual)oContact);
              // Clearing IsNew marks the link as already stored, so its Save updates or deletes
              // the map row instead of inserting a duplicate.
              oRelation.IsNew = false;
              XSharp.RT.Functions.AAdd(this.aTenderGroups, (__Usual)oRelation);
              oQry.Skip(+1);
            }
            oQry.Close();
          }
          else
          {
            // After a failure the cache is left as the empty array assigned above. The property
            // returns null now and retries the load on the next read.
            oQry.Close();
            return null;
          }
        }
        return this.aTenderGroups;
      }
    }

    /// <summary>
    /// The contact is built in memory only, with id 0, and is not saved here, so the caller must
    /// save it; its Save reads the Supplier set below. The phone and email come from the fields
    /// directly, so MakeValid is not called.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual SupplierContact AddContact(params __Usual[] a)
    {
      SupplierContact oContact;
      oContact = new SupplierContact(0, oProject);
      oContact.PhoneWork = this.cPhone1;
      oContact.Email = this.cEmail;
      oContact.Supplier = this;
      // A single-space first name differs from the constructor's empty default, so this assignment
      // marks the new contact as changed.
      oContact.FirstName = " ";
      return  oContact == null ? null : oContact;
    }

    /// <summary>
    /// Arguments are positional: project, then id, then a query. An id takes priority and loads
    /// through LoadFromDB, a query is used only when no id is given, and with neither the object is
    /// marked new.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oProject", "uId", "oQuery" })]
    public Supplier(params __Usual[] a)
    {
      this.cAdress = this.cAdress ?? "";
      this.cAdress2 = this.cAdress2 ?? "";
      this.cPhone1 = this.cPhone1 ?? "";
      this.cPhone2 = this.cPhone2 ?? "";
      this.cFax1 = this.cFax1 ?? "";
      this.cFax2 = this.cFax2 ?? "";
      this.cEmail = this.cEmail ?? "";
      this.cHomePage = this.cHomePage ?? "";
      this.cOrgNo = this.cOrgNo ?? "";
      this.cBusiness = this.cBusiness ?? "";
      this.cNote = this.cNote ?? "";
      this.cCountry = this.cCountry ?? "";
      // Missing trailing arguments become NIL. For example, Supplier(oProject) leaves both uId and
      // oQuery NIL and ends in the new branch.
      int nPCount = (a != null) ? a.Length : 0;
      __Usual uProject = nPCount >= 1 ? (a[0]) : XSharp.__Usual._NIL;
      __Usual uId = nPCount >= 2 ? (a[1]) : XSharp.__Usual._NIL;
      __Usual oQuery = nPCount >= 3 ? (a[2]) : XSharp.__Usual._NIL;
      this.oProject = (Project)XSharp.__Usual.ToObject(uProject);
      // On this path lNew is not set, even when LoadFromDB finds no row and the string fields stay
      // empty.
      if (uId != XSharp.__Usual._NIL)
      {
        this.nID = (int)uId;
        this.LoadFromDB();
      }
      else
        if (oQuery != XSharp.__Usual._NIL)
          this.Load((SQLQuery)XSharp.__Usual.ToObject(oQuery));
        else
          this.lNew = true;
    }

    /// <summary>
    /// Copies the query's current row into the fields, taking the id from supplier_id, then clears
    /// lIsEmpty and lHasChanged so the loaded object counts as filled and unchanged. An empty query
    /// falls back to LoadFromDB with the current nID.
    /// </summary>
    public override bool Load(SQLQuery oQuery)
    {
        if (XSharp.RT.Functions.Empty((object)oQuery))
        {
          return this.LoadFromDB();
        }
        // These column names are the ones that Save's INSERT and UPDATE write.
        this.nID = XSharp.RT.Functions.AsLong((__Usual)Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("supplier_id")));
        this.cName = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")));
        this.cAdress = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("address")));
        this.cAdress2 = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("address2")));
        this.cPhone1 = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("phone_1")));
        this.cPhone2 = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("phone_2")));
        this.cFax1 = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("fax_1")));
        this.cFax2 = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("fax_2")));
        this.cEmail = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("email")));
        this.cHomePage = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("homepage")));
        this.cOrgNo = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("organization_no")));
        this.cBusiness = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("business_type")));
        this.cNote = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("note")));
        this.cCountry = XSharp.RT.Functions.AsString((__Usual)Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("country")));
        this.lIsEmpty = false;
        this.lHasChanged = false;
        return true;
    }

    /// <summary>
    /// Returns false without querying when nID is empty (0). It also returns false when the query
    /// fails or does not yield exactly one row, and only otherwise loads and returns true. Each
    /// path closes the query.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual bool LoadFromDB(params __Usual[] a)
    {
      bool RETURN = false;
      SQLQuery oQuery;
      if (XSharp.RT.Functions.Empty((__Usual)this.nID))
      {
        return RETURN;
      }
      oQuery = new SQLQuery("SELECT * FROM supplier WHERE supplier_id =?", new __Array(){(__Usual)this.nID}, (__Usual)false);
      // The RowCount check rejects both a missing supplier and duplicate rows for the same id.
      if (!oQuery.Success || oQuery.RowCount != 1)
      {
        oQuery.Close();
        return RETURN;
      }
      this.Load(oQuery);
      oQuery.Close();
      RETURN = true;
      return RETURN;
    }

    /// <summary>
    /// The flags are checked in order: lNew first, then lDeleted, and otherwise an UPDATE that runs
    /// whether or not lHasChanged is set. The method returns that statement's success, clears lNew
    /// and lHasChanged only on success, and never touches lDeleted.
    /// </summary>
    public override bool Save()
    {
      bool RETURN = false;
      SQLQuery oQuery;
      if (this.lNew)
      {
        // A new supplier takes its id from the supplier_supplier_id_seq sequence before the
        // INSERT. If that query fails, Save returns false and nID is unchanged.
        oQuery = new SQLQuery("SELECT nextval(?)", new __Array(){(__Usual)"supplier_supplier_id_seq"});
        if (!oQuery.Success)
        {
          oQuery.Close();
          return RETURN;
        }
        // nID is assigned before the INSERT runs. If the INSERT then fails, the object keeps this
        // id while still new, and a retry draws another value from the sequence.
        this.nID = XSharp.RT.Functions.AsLong((__Usual)Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(1)));
        oQuery.Close();
        // The second array holds one flag per parameter, 14 of each. Here the flags are false for
        // id and name and true for the other twelve, and the UPDATE below uses the same pattern
        // with name and id false.
        oQuery = new SQLQuery("INSERT INTO supplier (supplier_id,name,address,address2, phone_1,phone_2,fax_1,fax_2,email,homepage,organization_no,business_type,note,country) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
                                new XSharp.__Array(new XSharp.__Usual[]{
                                    (XSharp.__Usual)this.nID, (XSharp.__Usual)this.cName, (XSharp.__Usual)this.cAdress, (XSharp.__Usual)this.cAdress2,
                                    (XSharp.__Usual)this.cPhone1, (XSharp.__Usual)this.cPhone2, (XSharp.__Usual)this.cFax1,
                                    (XSharp.__Usual)this.cFax2, (XSharp.__Usual)this.cEmail,
                                    (XSharp.__Usual)this.cHomePage, (XSharp.__Usual)this.cOrgNo,
                                    (XSharp.__Usual)this.cBusiness, (XSharp.__Usual)this.cNote, (XSharp.__Usual)this.cCountry}),
                                (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[]{
                                    (XSharp.__Usual)false, (XSharp.__Usual)false,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true
                                }));

      }
      else
        if (this.lDeleted)
          oQuery = new SQLQuery("DELETE FROM supplier WHERE supplier_id=?", new XSharp.__Array(new XSharp.__Usual[]{ (XSharp.__Usual)this.nID}), (XSharp.__Usual)false);
        else
          oQuery = new SQLQuery("UPDATE supplier SET name=?,address=?,address2=?,phone_1=?,phone_2=?,fax_1=?,fax_2=?,email=?,homepage=?,organization_no=?,business_type=?,note=?,country=? WHERE supplier_id=?",
                                new XSharp.__Array(new XSharp.__Usual[]{
                                    (XSharp.__Usual)this.cName,
                                    (XSharp.__Usual)this.cAdress, (XSharp.__Usual)this.cAdress2,
                                    (XSharp.__Usual)this.cPhone1, (XSharp.__Usual)this.cPhone2, (XSharp.__Usual)this.cFax1,
                                    (XSharp.__Usual)this.cFax2, (XSharp.__Usual)this.cEmail,
                                    (XSharp.__Usual)this.cHomePage, (XSharp.__Usual)this.cOrgNo,
                                    (XSharp.__Usual)this.cBusiness, (XSharp.__Usual)this.cNote,
                                    (XSharp.__Usual)this.cCountry, (XSharp.__Usual)this.nID}),
                                (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[]{
                                    (XSharp.__Usual)false,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)true, (XSharp.__Usual)true,
                                    (XSharp.__Usual)false
                                }));

      // GetLastChanged runs after the statement is built, whichever branch was taken, and before
      // its result is checked.
      this.GetLastChanged();
      bool lSuccess = oQuery.Success;
      oQuery.Close();
      // After a failure the flags stay as they were, so calling Save again repeats the same
      // branch.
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
