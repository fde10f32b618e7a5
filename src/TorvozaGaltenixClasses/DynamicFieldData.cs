/*
 * Reads, edits and writes one stored value of a dynamic GUI field, keyed by flag, group, group
 * element and field numbers plus extra id columns. A record is built either from a query row (an
 * existing value) or from a field cache entry (a new value), and InitializeSettings runs first in
 * both cases. The Value setter records changes in lHasChanged. Save asks GetSaveQueryInfo to
 * choose an INSERT, UPDATE or DELETE, runs it, and on success OnSaveSuccess resets the lNew and
 * lHasChanged flags. cDataTable, aIdParams and aIdValues are read by the SQL builders but are
 * assigned nowhere in this class, so a derived type must supply them.
 */
using System;
using System.Linq;
using XSharp;
using global::Infrastructure.DynGUI;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
    public abstract class DynamicFieldData : DBRecord, Domain.Services.DynGUI.IDynamicFieldData
    {
        // Fields
        protected string cFlag_no = "";
        protected string cGroup_no = "";
        protected string cGroup_element_no = "";
        protected string cField_no = "";
        /// <summary>
        /// Starts as NIL, which the Value setter treats as "always changed". Date values are held
        /// as DToS strings.
        /// </summary>
        protected __Usual uVal = __Usual._NIL;
        protected string cUnitType = "";
        protected string cUnitName = "";
        protected string cUnitPrefix = "";
        /// <summary>
        /// A value above zero, together with a numeric type and a non-null cUnitName, makes the
        /// save queries wrap the value in convert_to_data_type.
        /// </summary>
        protected int nDataUnitType = 0;
        protected MarkType nMarkType;
        /// <summary>
        /// Filled by Load only for type "X", from the text_data column, while uVal holds html_data.
        /// OverwrittenValue returns it.
        /// </summary>
        protected string cTextData = "";
        //											// For Type "X".
        protected __Array aIdParams;
        protected __Array aIdValues;
        protected string cDataTable = "";        
        protected string cDataAttribute = "";
        /// <summary>
        /// Holds the raw one-letter type code, while cDataAttribute holds the column name it maps
        /// to.
        /// </summary>
        protected string cType = "";
        protected string cToolTipText = "";
        protected bool lReadOnly;

        // Methods
        public abstract void InitializeSettings(DBItem oItem);

        /// <summary>
        /// The getter returns the column name, not the code that was set. For example, setting "P"
        /// makes cType "P" and the getter return "text_data". Matching is case-sensitive, so only
        /// lowercase "l" maps to logical_data.
        /// </summary>
        public virtual string FieldType
        {
            get
            {
                return cDataAttribute;
            }

            set
            {
                switch (value)
                {
                    case "N":
                        this.cType = "N";
                        this.cDataAttribute = "numeric_data";
                        break;
                    case "l":
                        this.cType = "l";
                        this.cDataAttribute = "logical_data";
                        break;
                    case "X":
                        this.cType = "X";
                        this.cDataAttribute = "html_data";
                        break;
                    default:
                        this.cType = value;
                        this.cDataAttribute = "text_data";
                        break;
                }
            }
        }

        public virtual string FieldNo
        {
            get
            {
                return this.cField_no;
            }
        }

        public virtual string FlagNo
        {
            get
            {
                return this.cFlag_no;
            }
        }

        public virtual string GroupElementNo
        {
            get
            {
                return this.cGroup_element_no;
            }
        }
        public virtual string GroupNo
        {
            get
            {
                return this.cGroup_no;
            }
        }

        public virtual MarkType MarkType
        {
            get
            {
                return this.nMarkType;
            }
        }

        public virtual bool ReadOnly
        {
            get
            {
                return lReadOnly;
            }
        }

        public virtual string Label
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string ToolTipText
        {
            get
            {
                return cToolTipText;
            }
            set
            {
                cToolTipText = value;
            }
        }

        public virtual __Usual Value
        {
            get
            {
                // Type "P" is stored as a DToS string (yyyymmdd) and turned back into a date here.
                if (cType == "P")
                {
                    return XSharp.RT.Functions.SToD((string)uVal); // Return as datatype.	
                }
                else
                {
                    return uVal;
                }
            }

            set
            {
                // A read-only field ignores the assignment silently and does not raise the change
                // flag.
                if (ReadOnly) // Cant set value it if read-only.
                {
                    return;
                }

                if (XSharp.RT.Functions.IsDate(value)) // Converts to string or Clipper functions which follows will spew.
                {
                    value = XSharp.RT.Functions.DToS((__Date)value);
                }
                                
                // With no loaded value yet, any assignment counts as a change, even assigning NIL.
                if(XSharp.RT.Functions.IsNil(uVal))
                {
                    lHasChanged = true;
                    uVal = value;
                }
                else if(XSharp.RT.Functions.IsString(value))
                {
                    if (!Functions.StrEquals((string)value, (string)uVal))
                    {
                        lHasChanged = true;
                        uVal = value;
                    }
                }
                else
                {
                    // For non-strings, lHasChanged is raised only when the value differs, so
                    // assigning the same number leaves the record unsaved.
                    if (value != uVal)
                    {
                        lHasChanged = true;
                        uVal = value;
                    }
                }                
            }
        }

        public virtual __Usual OverwrittenValue
        {
            get
            {
                // Type "X" reports its text_data copy instead of the html value.
                if (cType == "X")
                {
                    return cTextData;
                }
                else
                {
                    return Value;
                }
            }
        }

        /// <summary>
        /// When the field?s data should be converted for a certain data type, then we set a name. I.e. Axis direction for Leaf.
        /// </summary>
        public virtual string UnitType
        {
            get
            {
                return this.cUnitType;
            }

            set
            {
                // The unit setters, like the Value setter, drop writes on a read-only field.
                if (!ReadOnly)
                {
                    cUnitType = value;
                }
            }
        }

        public virtual string UnitName
        {
            get
            {
                return this.cUnitName;
            }

            set
            {
                if (!ReadOnly)
                {
                    cUnitName = value;
                }
            }
        }

        public virtual string UnitPrefix
        {
            get
            {
                return this.cUnitPrefix;
            }

            set
            {
                if (!ReadOnly)
                {
                    cUnitPrefix = value;
                }
            }
        }

        public virtual string ValueStr
        {
            get
            {
                // Goes through Value, so a "P" field yields the date converted by AsString rather
                // than the stored string.
                return XSharp.RT.Functions.AsString(Value);
            }
        }


        public virtual bool _CheckItem(DBItem oItem, __Symbol sObjectType)
        {
            // Never returns false: an empty or non-object item, or one of the wrong class, raises
            // ApplicationException instead.
            if (XSharp.RT.Functions.Empty(oItem) || !XSharp.RT.Functions.IsObject(oItem) || !XSharp.RT.Functions.IsInstanceOf(oItem, sObjectType))
            {
                throw new System.ApplicationException("Wrong item given. Expexted " + XSharp.RT.Functions.AsString(sObjectType) + " - got: " + XSharp.RT.Functions.AsString(oItem));
            }

            return true;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        protected virtual QueryInfo GetSaveDelete(params __Usual[] a)
        {
            // Example: with aIdParams {"project_id"} the query ends "field_no=?  AND
            // project_id=?", and the parameters are flag, group, element, field, then the project
            // id. Parameter order must follow the placeholders.
            var cIdQuery = "";
            foreach (__Usual aParam in aIdParams)
            {
                cIdQuery += " AND " + aParam + "=?";
            }
            var aDelParams = Functions.ArrayMerge(new __Array(cFlag_no, cGroup_no, cGroup_element_no, cField_no), aIdValues);
            String cQuery = "DELETE FROM " + cDataTable + " WHERE flag_no=? AND group_no=? AND group_element_no=? AND field_no=? " + cIdQuery;
            // Holds one false entry per parameter, so its length matches aDelParams.
            var a_skip = new __Array();

            for (int i = 1, count = aDelParams.Count; i <= count; i++)
            {
                a_skip.Add(false);
            }

            return new QueryInfo(QueryInfo.DELETE, cQuery, aDelParams, a_skip);
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        protected virtual QueryInfo GetSaveInsert(params __Usual[] a)
        {
            var cIdQuery = "";
            var cIdQueryParam = "";
            foreach (__Usual elem in aIdParams)
            {
                cIdQuery += ", " + elem;
                cIdQueryParam += ",?";
            }

            // Columns are the four keys, then the id columns, then the data column. The value
            // placeholder is either a single ? or convert_to_data_type with five placeholders
            // (value, unit type, unit name, unit prefix, data unit type).
            var cQuery = "INSERT INTO " + cDataTable + " (flag_no, group_no, group_element_no, field_no " + cIdQuery + ", " + cDataAttribute
                + ") VALUES (?,?,?,?" + cIdQueryParam + (cDataAttribute == "numeric_data" && nDataUnitType > 0 && cUnitName != null ? " ,convert_to_data_type(?::numeric,?,?,?,?)" : ",?") + ")";

            var aInsParams = Functions.ArrayMerge(new __Array(cFlag_no, cGroup_no, cGroup_element_no, cField_no), aIdValues);
            aInsParams.Add(uVal);

            // This condition must match the one in the query text. Otherwise the parameter count
            // would not equal the placeholder count.
            if (cDataAttribute == "numeric_data" && nDataUnitType > 0 && cUnitName != null)
            {
                Functions.AAppend(aInsParams, new __Array(cUnitType, cUnitName, cUnitPrefix, nDataUnitType));
            }

            var a_skip = new __Array();

            for (int i = 1, count = aInsParams.Count; i <= count; i++)
            {
                a_skip.Add(false);
            }

            return new QueryInfo(QueryInfo.INSERT, cQuery, aInsParams, a_skip);
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        protected virtual QueryInfo GetSaveUpdate(params __Usual[] a)
        {
            var cIdQuery = "";
            foreach (__Usual aParam in aIdParams)
            {
                cIdQuery += " AND " + aParam + "=?";
            }

            // The SET placeholders come before the WHERE ones, so the parameters are built in that
            // order: value, the optional unit arguments, the four keys, then aIdValues.
            var cQuery = "UPDATE " + cDataTable + " SET " + cDataAttribute + " = " + (cDataAttribute == "numeric_data" && nDataUnitType > 0 && cUnitName != null ? "convert_to_data_type(?::numeric,?,?,?,?) " : "? ")
                + "WHERE flag_no=? AND group_no=? AND group_element_no=? AND field_no=? " + cIdQuery;

            var aUpdParams = new __Array(uVal);

            // Same condition as in the SET clause, keeping the four unit parameters in step with
            // the convert_to_data_type placeholders.
            if (cDataAttribute == "numeric_data" && nDataUnitType > 0 && cUnitName != null)
            {
                Functions.AAppend(aUpdParams, new __Array(cUnitType, cUnitName, cUnitPrefix, nDataUnitType));
            }

            Functions.AAppend(aUpdParams, new __Array(cFlag_no, cGroup_no, cGroup_element_no, cField_no));
            Functions.AAppend(aUpdParams, aIdValues);

            var a_skip = new __Array();

            for (int i = 1, count = aUpdParams.Count; i <= count; i++)
            {
                a_skip.Add(false);
            }

            return new QueryInfo(QueryInfo.UPDATE, cQuery, aUpdParams, a_skip);
        }

        /// <summary>
        /// An empty hook that derived types may override. The stored value is not changed here.
        /// </summary>
        public virtual void Revert()
        {
        }

        public DynamicFieldData(SQLQuery oQuery, Project oProject, DBItem oItem, Domain.DynGui.WindowCache oWindowCache)
            : base(0, oProject)
        {

            // Runs before the derived constructor's body, then Load fills keys, type and value.
            // The keys are then used to look up the window cache.
            InitializeSettings(oItem);            
            Load(oQuery); // Loads FieldData

            var oFC = oWindowCache.GetField(cFlag_no, cGroup_no, cGroup_element_no, cField_no);

            // If the cache has no such field, nDataUnitType stays 0 and saves skip unit
            // conversion.
            if (!XSharp.RT.Functions.Empty(oFC))
            {
                nDataUnitType = oFC.DataUnitType;
            }

            // Clearing these flags after Load means a freshly loaded record writes nothing until
            // Value changes or it is marked deleted.
            lNew = false;
            lDeleted = false;
            lHasChanged = false;            
        }
        

        public DynamicFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem)
            : base(0, oProject)
        {
            InitializeSettings(oItem);

            // The keys come from the cache hierarchy. uVal stays NIL, so the first Value
            // assignment marks the record changed.
            cFlag_no = oFC.GroupElement.Group.Flag.FlagNo;
            cGroup_no = oFC.GroupElement.Group.GroupNo;
            cGroup_element_no = oFC.GroupElement.GroupElementNo;
            cField_no = oFC.FieldNo;
            // Converts the cache's type into the database code, which FieldType then maps to a
            // column.
            FieldType = Infrastructure.FieldDataTypeHelper.GetFieldDatabaseValue(oFC.Type);            
            nDataUnitType = oFC.DataUnitType;

            // Marks the record as new, so its first Save inserts.
            lNew = true;
            lDeleted = false;
            lHasChanged = false;
        }
        
        public override bool Load(SQLQuery oQuery)
        {
            // An empty query leaves every field untouched. The constructor ignores this result.
            if (XSharp.RT.Functions.Empty(oQuery))
            {
                return false;
            }

            cFlag_no = oQuery.FieldGetByName("flag_no").FromDBToString();
            cGroup_no = oQuery.FieldGetByName("group_no").FromDBToString();
            cGroup_element_no = oQuery.FieldGetByName("group_element_no").FromDBToString();
            cField_no = oQuery.FieldGetByName("field_no").FromDBToString();
            FieldType = oQuery.FieldGetByName("type").FromDBToString();

            // Each type code reads its own column. "X" reads both html_data and text_data, and
            // unknown codes fall back to text_data.
            switch (cType)
            {
                case "N":
                    uVal = oQuery.FieldGetByName("numeric_data").FromDBToFloat();
                    break;
                case "l":
                    uVal = oQuery.FieldGetByName("logical_data").FromDBToLogic();
                    break;
                case "X":
                    uVal = oQuery.FieldGetByName("html_data").FromDBToString();
                    cTextData = oQuery.FieldGetByName("text_data").FromDBToString();
                    break;
                default:
                    uVal = oQuery.FieldGetByName("text_data").FromDBToString();
                    break;
            }

            return true;
        }

        public sealed override bool Save()
        {
            // Reports success without touching the database, so callers cannot tell a skipped
            // write from a real one.
            if (ReadOnly) // Read-only
            {
                return true;
            }

            if (!lHasChanged && !lDeleted) // Nothing to save - saved OK.
            {
                return true;
            }

            // A derived GetSaveQueryInfo may return an empty result, which counts as success.
            var query = GetSaveQueryInfo();
            if (XSharp.RT.Functions.Empty(query))
            {
                return true;
            }

            var oSQL = new SQLQuery(query.Query, query.Params, query.ReplaceEmptyWithNull);

            // On failure the flags stay as they were, so a later Save rebuilds and resends the
            // same kind of query.
            if (!oSQL.Success)
            {
                oSQL.Close();
                return false;
            }

            oSQL.Close();

            // Runs only after the SQL succeeded and the query was closed.
            OnSaveSuccess(query);
            return true;
        }

        public virtual QueryInfo GetSaveQueryInfo()
        {
            // A new record inserts even when its value is empty. An existing record whose value is
            // Empty (NIL, "", 0 or false) deletes its row. For example, setting a loaded numeric
            // field to 0 produces a DELETE, not an UPDATE. A new record that is marked deleted
            // also takes the delete branch.
            if (lNew && !lDeleted)
            {
                return GetSaveInsert();
            }
            else if (XSharp.RT.Functions.Empty(uVal) || lDeleted)
            {
                return GetSaveDelete();
            }
            else
            {
                return GetSaveUpdate();
            }
        }

        public virtual void OnSaveSuccess(QueryInfo oQueryInfo)
        {
            // After a delete the row no longer exists, so the record becomes new again and a later
            // save inserts. After an insert it is no longer new, and an update leaves lNew alone.
            if(oQueryInfo.Type == QueryInfo.DELETE)
            {
                lNew = true;
                lDeleted = false;
            }
            else if(oQueryInfo.Type == QueryInfo.INSERT)
            {
                lNew = false;
            }

            lHasChanged = false;
        }

        #region ValueFromObject

        public virtual object ValueAsObject
        {
            get
            {
                // Reads uVal directly, bypassing the "P" conversion in Value, so a date field
                // yields its stored string.
                return __Usual.ToObject(uVal);
            }

            set
            {
                // Routed through Value, so the read-only check and change tracking apply.
                Value = new __Usual(value);
            }
        }

        public virtual object OverwrittenValueAsObject
        {
            get
            {
                return __Usual.ToObject(OverwrittenValue);
            }
        }

        #endregion

        public virtual string StringValue
        {
            get
            {
                // Only "l" and "N" are rejected. Every other type, including "P", casts the raw
                // stored value.
                if (cType == "l" || cType == "N")
                {
                    throw new ApplicationException("Cannot get string value from non string field");
                }

                return (string)uVal;
            }
            set
            {
                if (cType == "l" || cType == "N")
                {
                    throw new ApplicationException("Cannot assing string value to non string field");
                }

                Value = value;
            }
        }
    }

    /// <summary>
    /// Keeps the row when its value becomes empty: the delete path turns into an update, and only
    /// an explicit lDeleted removes the row.
    /// </summary>
    public abstract class DynamicFieldDataNoDeleteOnEmpty : DynamicFieldData
    {
        public DynamicFieldDataNoDeleteOnEmpty(SQLQuery oQuery, Project oProject, DBItem oItem, Domain.DynGui.WindowCache oWindowCache)
            : base(oQuery, oProject, oItem, oWindowCache)
        {
        }

        public DynamicFieldDataNoDeleteOnEmpty(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem)
            : base(oFC, oProject, oItem)
        {
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        protected override QueryInfo GetSaveDelete(params __Usual[] a)
        {
            // Reached either for an explicit delete or for an empty value. Only the first case
            // still issues the DELETE.
            if(lDeleted)
            {
                return base.GetSaveDelete();
            }
            else
            {
                // Writes the empty value into the existing row instead of removing it.
                return GetSaveUpdate();
            }            
        }
    }
}
