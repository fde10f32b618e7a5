/*
 * Keeps an in-memory cache of dynamic field values for one item, grouped by flag number, and
 * writes the values back. Subclasses supply the SQL in Get and build each field object in Create,
 * which passes it to _Append. _Get runs _LoadFromQuery only while lDataLoaded is false, so the
 * first lookup after Item is assigned or the data is reset reloads everything. Save writes field
 * by field and then rebuilds the cache. SaveOptimized batches the writes of several managers into
 * one statement and calls OnSaveSuccess only after the whole batch succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Text;
using XSharp;
using Domain.Services.DynGUI;
using Library_XSharp;
using Infrastructure.DynGUI;
using Torvoza.Galtenix.Library;
using Array = XSharp.__Array;
using Usual = XSharp.__Usual;
using Functions = XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes {
  public abstract class FieldDataManager : IFieldDataManager { 

    protected DBItem oItem;
    protected Project oProject;
    /// <summary>
    /// Set only at the end of a successful _LoadFromQuery. It is cleared by the Item setter and by
    /// LimitToGroupElementCache, so the next Get queries again.
    /// </summary>
    protected Boolean lDataLoaded;
    /// <summary>
    /// Each entry is a two-element array holding a flag number and an array of DynamicFieldData.
    /// Entries keep the order in which flags were first appended, and both levels are searched
    /// linearly.
    /// </summary>
    private Array aDynamicFieldData = new Array();

    public FieldDataManager(Project oProject) {
      this.oProject = oProject;
    }

    public abstract DynamicFieldData Create(SQLQuery oQuery);

    public abstract DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache);
    public abstract Array Get(string cFlagNo);

    public virtual bool DataLoaded { get {
      return lDataLoaded;
    } }

    public virtual DBItem Item { get {
      return oItem;
    }   set {
      // The cache is emptied before the new item is stored, so fields loaded for the previous item
      // are never returned for this one.
      aDynamicFieldData = new Array();
      lDataLoaded = false;
      oItem = value;
    } }

    public virtual Boolean HasItem() {
      return !Functions.Empty(oItem);
    }

    public virtual void LoadById(Int32 nID) {
      throw new NotSupportedException();
    }

    public virtual Int32 ItemId { get {
      return oItem.ID;
    } }

    /// <summary>
    /// A derived field that is already new or value-changed is marked Overwritten.
    /// GetAllDerivedDataImpl then reports it even if its value equals the standard value.
    /// </summary>
    public virtual DynamicFieldData _Append(DynamicFieldData oFD) {
      if (Functions.IsInstanceOfUsual(oFD, h._dynamicderivedfielddata)) {
        DynamicDerivedFieldData oDFD = (DynamicDerivedFieldData)oFD;
        if (oDFD.IsDerived) {
          if (oDFD.MarkType == MarkType.VALUE_CHANGED ||
            oDFD.IsNew) {
            oDFD.Overwritten = true;
          }
        }
      }
      // The field joins the first entry with the same flag number, otherwise a new entry is
      // created. Fields appended twice are not filtered out.
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        if ((string)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[0] == oFD.FlagNo) {
          Functions.AAdd((Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1], oFD);
          return oFD;
        }
      }
      Functions.AAdd(aDynamicFieldData, new Array(oFD.FlagNo, new Array(oFD)));
      return oFD;
    }

    /// <summary>
    /// The returned array is the cache's own inner array for the flag, so changes to it change the
    /// cache. A flag that was not loaded gives a new empty array.
    /// </summary>
    public virtual Array _Get(string cFlagNo, string cQuery, Array aParams) {
      if (!lDataLoaded) _LoadFromQuery(cQuery, aParams);
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        if ((string)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[0] == cFlagNo) {
          return (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1];
        }
      }
      return new Array();
    }

    protected virtual void ClearDynamicFieldData() {
      aDynamicFieldData = new Array();
    }

    public virtual void _LoadFromQuery(string cQuery, Array aParams) {
      // The cache is cleared before the query runs. An empty or failing query therefore leaves
      // nothing cached and lDataLoaded false, and the next _Get tries again.
      ClearDynamicFieldData();
      if (Functions.Empty(cQuery)) return;
      SQLQuery oQuery = new SQLQuery(cQuery, aParams, false);
      if (!oQuery.Success) {
        oQuery.Close();
        return;
      }
      while (!oQuery.EOF) {
        // Create builds a field from the current row and appends it. Skip(1) then moves to the
        // next row until EOF.
        Create(oQuery);
        oQuery.Skip(1);
      }
      oQuery.Close();
      lDataLoaded = true;
    }

    /// <summary>
    /// Passes the given item to every cached field without reloading any rows.
    /// </summary>
    public virtual void ReInitializeSettings(DBItem oItem) {
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        Array aFields = (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1];
        for (uint _upb2 = Functions.ALen(aFields), nJ = 1u; nJ <= _upb2; nJ += 1u) {
          ((DynamicFieldData)aFields[(Int32)nJ - 1]).InitializeSettings(oItem);
        }
      }
    }

    /// <summary>
    /// All entries with the group's flag are scanned, and each field matching both the group number
    /// and the element number is removed.
    /// </summary>
    public virtual void RemoveGroupElement(Domain.DynGui.GroupElementCache oGEC) {
      string cFlag = "";
      cFlag = oGEC.Group.Flag.FlagNo;
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        if ((string)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[0] == cFlag) {
          Array aFields = (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1];
          for (uint _upb2 = Functions.ALen(aFields), nJ = 1u; nJ <= _upb2; nJ += 1u) {
            DynamicFieldData oFieldData = (DynamicFieldData)aFields[(Int32)nJ - 1];
            if (oFieldData.GroupNo == oGEC.Group.GroupNo &&
              oFieldData.GroupElementNo == oGEC.GroupElementNo) {
               // ADel shifts the later fields down, and ASize shrinks the array by one. Both the
               // bound and nJ are lowered so the field that moved into slot nJ is checked next.
               // Example: with three fields and a match at 2, the old third field is tested at
               // index 2 and the loop ends at the new bound of 2.
               Functions.ADel(aFields, nJ);
               Functions.ASize(aFields, _upb2 -= 1u);
               nJ -= 1u;
              }
          }
        }
      }
    }

    public virtual bool ContainsDataOfGroupElement(Domain.DynGui.GroupElementCache oGEC) {
      uint nI, nJ, nB, nC;
      string cFlag = "";
      if (Functions.Empty(oGEC)) return false;
      // Get("") is called only to force the load; its result is ignored.
      if (!lDataLoaded) Get("");
      cFlag = oGEC.Group.Flag.FlagNo;
      for (nB = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= nB; nI += 1u) {

        if ((string)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[0] == cFlag) {
          Array aFields = (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1];
          for (nC = Functions.ALen(aFields), nJ = 1u; nJ <= nC; nJ += 1u) {
            DynamicFieldData oFieldData = (DynamicFieldData)aFields[(Int32)nJ - 1];
            if (oFieldData.GroupNo == oGEC.Group.GroupNo && 
              oFieldData.GroupElementNo == oGEC.GroupElementNo) {
              return true;
            }
          }
          // Only the first entry carrying the flag is searched before the method returns.
          return false;
        }
      }
      return false;
    }

    public virtual IDynamicFieldData CreateField(Domain.DynGui.FieldCache oFieldCache) {
      return Create(oFieldCache);
    }

    public virtual IDynamicFieldData GetField(Domain.DynGui.FieldCache oFieldCache) {
      // Delegates to the four-key Get below, which loads the flag's fields on demand.
      return Get(oFieldCache.FlagNo, oFieldCache.GroupNo, oFieldCache.GroupElementNo, oFieldCache.FieldNo);
    }

    public virtual DynamicFieldData GetFieldVulcan(Domain.DynGui.FieldCache oFieldCache) {
      return Get(oFieldCache.FlagNo, oFieldCache.GroupNo, oFieldCache.GroupElementNo, oFieldCache.FieldNo);
    }

    public virtual object[] GetAsArrayVulcan(string cFlagNo) {
      return Library_XSharp.Functions.ToDotNetArray(Get(cFlagNo));
    }
    public virtual Array GetAllData(params Usual[] a) {
      // Get("NA") only forces the load. The result then gathers every flag's fields in cache order
      // into a new array.
      if (!lDataLoaded) Get("NA");
      Array a_Result = new Array();
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        Library_XSharp.Functions.AAppend(a_Result, (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1]);
      }
      return a_Result;
    }

    public virtual Array GetAllDerivedDataImpl(params Usual[] a) {
      Array aAllData;
      Array aDerivedData = new Array();
      Int32 i, nTo;
      aAllData = GetAllData();
      for (i = 1, nTo = ((Int32)Functions.ALen(aAllData)) - 1 + 1; i <= nTo; i++) {
        DynamicFieldData oDatum = (DynamicFieldData)aAllData[i - 1];
        if (Functions.IsInstanceOfUsual(oDatum, h._dynamicderivedfielddata)) {
          DynamicDerivedFieldData oDDF = (DynamicDerivedFieldData)oDatum;
          if (oDDF.IsDerived) {
            // A derived field is reported when its value differs inexactly from StdValue or it was
            // flagged Overwritten in _Append or InitializeSettings.
            if (Usual.__InexactNotEquals(oDDF.StdValue, oDDF.Value) || oDDF.Overwritten) {
              Functions.AAdd(aDerivedData, oDatum);
            }
          }
        }
      }
      return aDerivedData;
    }

    public virtual object[] GetAllDerivedDataVulcan() {
      return Library_XSharp.Functions.ToDotNetArray(GetAllDerivedDataImpl());
    }

    /// <summary>
    /// Fetches the flag's list through the subclass Get and returns the first field matching all
    /// four keys, or null when none does.
    /// </summary>
    public virtual DynamicFieldData Get(string cFlagNo, string cGroupNo, string cElementNo, string cField) {
      Array aFlagFields = Get(cFlagNo);
      for (uint _upb = Functions.ALen(aFlagFields), nI = 1u; nI <= _upb; nI += 1u) {
        DynamicFieldData oFieldData = (DynamicFieldData)aFlagFields[(Int32)nI - 1];
        if (oFieldData.FlagNo == cFlagNo && oFieldData.GroupNo == cGroupNo &&
          oFieldData.GroupElementNo == cElementNo && oFieldData.FieldNo == cField)
          return oFieldData;
      }
      return null;
    }

    public virtual bool HasAnyWithMarkType(string cFlagNo, Array aMarkTypes) {
      return GetMarkTypeIfFlagHasAnyWithMarkType(cFlagNo, aMarkTypes) != MarkType.OFF;
    }

    /// <summary>
    /// Returns the mark type of the first field, in cache order, whose mark type is in aMarkTypes,
    /// otherwise OFF. Because OFF is also the no-match result, a match on OFF itself reads as no
    /// match in HasAnyWithMarkType.
    /// </summary>
    MarkType GetMarkTypeIfFlagHasAnyWithMarkType(string cFlagNo, Array aMarkTypes) {
      DynamicFieldData oFieldData;
      Array aFlagFields = Get(cFlagNo);
      for (uint _upb = Functions.ALen(aFlagFields), nI = 1u; nI <= _upb; nI += 1u) {
        oFieldData = (DynamicFieldData)aFlagFields[(Int32)nI - 1];
        for (uint _upb2 = Functions.ALen(aMarkTypes), nJ = 1u; nJ <= _upb2; nJ += 1u) {
          if ((Usual)(int)oFieldData.MarkType == aMarkTypes[(Int32)nJ - 1])
            return oFieldData.MarkType;
        }
      }
      return MarkType.OFF;
    }

    public virtual bool HasAnyWithMark(string cFlagNo) {
      // Counts only the three marking types VALUE_CHANGED, ALL_VALUES_CHANGED and VALUE_ZONE.
      return GetMarkTypeIfFlagHasAnyWithMarkType(cFlagNo, new Array((int)MarkType.VALUE_CHANGED, (int)MarkType.ALL_VALUES_CHANGED, (int)MarkType.VALUE_ZONE)) != MarkType.OFF;
    }

    public virtual MarkType GetMarkTypeIfFlagHasAny(string cFlagNo) {
      return GetMarkTypeIfFlagHasAnyWithMarkType(cFlagNo, new Array((int)MarkType.VALUE_CHANGED, (int)MarkType.ALL_VALUES_CHANGED, (int)MarkType.VALUE_ZONE));
    }

    public virtual Boolean Save() {
      return Save(String.Empty);
    }

    /// <summary>
    /// Hook for subclasses; the base implementation saves every flag.
    /// </summary>
    protected virtual Boolean SkipSavingFlag(string cFlagNo) {
      return false;
    }

    /// <summary>
    /// An empty cFlagNo saves every flag not skipped by SkipSavingFlag; otherwise only the matching
    /// flag is saved. An empty cache returns true without doing anything.
    /// </summary>
    public virtual Boolean Save(string cFlagNo) {
      Boolean lSuccess = true;
      Array aFlagFields;
      DynamicFieldData oFieldData;
      string cFlag = "";
      if (Functions.Empty(aDynamicFieldData)) return true;
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        cFlag = (string)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[0];
        if (!SkipSavingFlag(cFlag) &&
          (Functions.Empty(cFlagNo) ||
          (string)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[0] == cFlagNo)) {
          aFlagFields = (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1];
          for (uint _upb2 = Functions.ALen(aFlagFields), nJ = 1u; nJ <= _upb2; nJ += 1u) {
            oFieldData = (DynamicFieldData)aFlagFields[(Int32)nJ - 1];
            // Save() stands first in the expression, so one earlier failure does not short-circuit
            // the saves of the remaining fields.
            lSuccess = oFieldData.Save() && lSuccess;
          }
        }
      }
      // Across all flags, including skipped or unselected ones, the cache keeps only fields whose
      // IsNew is false after the save, and drops flags left with no fields.
      Array aExistingFlags = new Array();
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        Array aTuple = (Array)aDynamicFieldData[(Int32)nI - 1];
        Array aExistingFields = new Array();
        for (var nJ = 1; nJ <= ((Int32)Functions.ALen((Array)aTuple[1])); nJ++) {
          oFieldData = (DynamicFieldData)((Array)aTuple[1])[nJ -1];
          if (!oFieldData.IsNew) Functions.AAdd(aExistingFields, oFieldData);
        }
        if(!Functions.Empty(aExistingFields)) Functions.AAdd(aExistingFlags, new Array(aTuple[0], aExistingFields));
      };
      aDynamicFieldData = aExistingFlags;
      return lSuccess;
    }


    /// <summary>
    /// Statements from all managers are joined with "; ". Parameters and empty-to-null column lists
    /// are appended in the same order, so their positions line up with the placeholders. The cache
    /// and lDataLoaded are left as they are.
    /// </summary>
    public static SaveResult SaveOptimized(IEnumerable<FieldDataManager> oManagers, Project oProject) {
      uint nI, nJ, nToI, nToJ;
      Array aFields;
      DynamicFieldData oFieldData;

      StringBuilder cSql = new StringBuilder();
      Array aParams = new Array();
      Array aSetEmptyToNullColumns = new Array();
      QueryInfo oQueryInfo;
      bool lNoChanges = true;
      SQLQuery oQuery;
      var oSaved = new List<Tuple<DynamicFieldData, QueryInfo>>();
      foreach (var oManager in oManagers) {
        for (nI = 1, nToI = Functions.ALen(oManager.aDynamicFieldData); nI <= nToI; nI++) {
          aFields = (Array)((IIndexer)oManager.aDynamicFieldData[(int)nI - 1])[1];
          for (nJ = 1, nToJ = Functions.ALen(aFields); nJ <= nToJ; nJ++) {
            oFieldData = (DynamicFieldData)aFields[(int)nJ - 1];
            // Only changed, new or deleted fields produce a statement.
            if (oFieldData.HasChanged || oFieldData.IsNew || oFieldData.IsDeleted) {
              oQueryInfo = oFieldData.GetSaveQueryInfo();
              cSql.Append(oQueryInfo.Query);
              cSql.Append("; ");
              Library_XSharp.Functions.AAppend(aParams, oQueryInfo.Params);
              Library_XSharp.Functions.AAppend(aSetEmptyToNullColumns, oQueryInfo.ReplaceEmptyWithNull);
              lNoChanges = false;
              oSaved.Add(new Tuple<DynamicFieldData, QueryInfo>(oFieldData, oQueryInfo));
            }
          }
        }
      }
      // With nothing to write, the database is not contacted.
      if (lNoChanges) {
        return SaveResult.NO_CHANGES;
      }
      oQuery = new SQLQuery(cSql.ToString(), aParams, aSetEmptyToNullColumns);
      if (!oQuery.Success) {
        oQuery.Close();
        return SaveResult.SAVE_FAILURE;
      }
      oQuery.Close();
      // Runs only after the whole batch succeeds, so a failure leaves every field's state as it
      // was.
      foreach (var t in oSaved) {
        t.Item1.OnSaveSuccess(t.Item2);
      }
      return SaveResult.SAVE_SUCCESS;
    }


    public SaveResult SaveOptimized() {
      return SaveOptimized(new List<FieldDataManager> { this }, oProject);  
    }

    public virtual Boolean HasAnyFieldDataChanged() {
      Array aFields;
      DynamicFieldData oFieldData;
      for (uint _upb = Functions.ALen(aDynamicFieldData), nI = 1u; nI <= _upb; nI += 1u) {
        aFields = (Array)((IIndexer)aDynamicFieldData[(Int32)nI - 1])[1];
        for (uint _upb2 = Functions.ALen(aFields), nJ = 1u; nJ <= _upb2; nJ += 1u) {
          oFieldData = (DynamicFieldData)aFields[(Int32)nJ - 1];
          // Fields that are new but not changed are not counted here, although SaveOptimized does
          // write them.
          if (oFieldData.HasChanged || oFieldData.IsDeleted) {

            return true;
          }
        }
      }
      return false;
    }
    public virtual Boolean ReadOnly { get {
      return !oItem.Editable;
    } }

    /// <summary>
    /// The base implementation ignores the flag and uses the item-wide ReadOnly.
    /// </summary>
    public virtual Boolean FlagIsReadOnly(string cFlagNo) {
      return ReadOnly;
    }

    public virtual Boolean MarkElements { get {
      return false;
    } }

  }
}
