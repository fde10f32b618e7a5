/*
 * Builds SQL WHERE text with "?" placeholders and collects the matching values in a separate list,
 * then assembles JOIN fragments for a query. Every DbFilter add method appends one condition to
 * aWhere and its values to aParams in placeholder order, so GetParams lines up with GetWhereClause
 * or GetWhereClauseOR position by position. Add uses a temporary DbFilter to gather alternatives
 * for several attributes and merges them back as one parenthesised term. QueryPartsResult
 * accumulates JOIN and LEFT JOIN fragments with their parameters, ignoring a relation it already
 * holds, and reports whether a relation is present; its Load and Save return false.
 */
using System;
using XSharp;
using Domain;

namespace Torvoza.Galtenix.Classes
{
    public class DbFilter
    {
        /// <summary>
        /// Conditions and parameters are kept in step: the n-th "?" across the joined aWhere
        /// entries takes the n-th entry of aParams, so anything that adds to one list must add the
        /// matching values to the other in the same order.
        /// </summary>
        protected __Array aWhere = new __Array(new __Usual[0]);
        protected __Array aParams = new __Array(new __Usual[0]);

        /// <summary>
        /// Builds one condition per attribute against the same value and ORs them together, then
        /// adds the group as one AND term. When no condition results, nothing is added.
        /// </summary>
        public virtual void Add(__Usual uVal1, __Usual uVal2, __Array aAttributes, bool lExact)
        {
            // A separate filter keeps these alternatives apart from the existing terms, so they
            // can be joined with OR instead of AND.
            var dbFilter = new DbFilter();
            // The loop counts from 1 to ALen but indexes with i - 1.
            int num = (int)XSharp.RT.Functions.ALen(aAttributes);
            for (int i = 1; i <= num; i++)
            {
                // Only string, date and logic values produce a condition; for any other type of
                // uVal1 no condition is built, and Add then adds nothing.
                if (XSharp.RT.Functions.IsString(uVal1))
                {
                    if (lExact)
                    {
                        dbFilter.AddExactStringFilter((string)aAttributes[i - 1], (string)uVal1);
                    }
                    else
                    {
                        dbFilter.AddStringFilter((string)aAttributes[i - 1], (string)uVal1);
                    }
                }
                else if (XSharp.RT.Functions.IsDate(uVal1))
                {
                    // With one date bound empty, the range is open on that side. For example,
                    // uVal1 set and uVal2 empty gives only "field > ?". Both bounds empty give
                    // nothing. Both set give the interval form, and every bound is exclusive.
                    if (XSharp.RT.Functions.Empty(uVal1) || XSharp.RT.Functions.Empty(uVal2))
                    {
                        if (!XSharp.RT.Functions.Empty(uVal1))
                        {
                            dbFilter.AddDateFilter((string)aAttributes[i - 1], (__Date)uVal1, ">");
                        }
                        if (!XSharp.RT.Functions.Empty(uVal2))
                        {
                            dbFilter.AddDateFilter((string)aAttributes[i - 1], (__Date)uVal2, "<");
                        }
                    }
                    else
                    {
                        dbFilter.AddDateIntervalFilter((string)aAttributes[i - 1], (__Date)uVal1, (__Date)uVal2);
                    }
                }
                else if (XSharp.RT.Functions.IsLogic(uVal1))
                {
                    dbFilter.AddLogicFilter((string)aAttributes[i - 1], (bool)uVal1);
                }
            }
            // This check keeps an empty "()" group out of the clause when no attribute produced a
            // condition.
            if (!XSharp.RT.Functions.Empty(dbFilter.aWhere))
            {
                aParams = Library_XSharp.Functions.ArrayMerge(aParams, dbFilter.GetParams());
                // The group's parameters go to the end of aParams while its text goes to the end
                // of aWhere, so alignment holds. For example, attributes {"a","b"} with exact
                // string "x" add "(a = ? OR b = ?)" and the parameters "x","x".
                aWhere  = Library_XSharp.Functions.ArrayMerge(aWhere, new __Array(new __Usual[] { dbFilter.GetWhereClauseOR() }));
            }
        }

        public virtual void AddDateFilter(string cFieldName, __Date cValue, string cOp)
        {
            // An empty date adds neither a condition nor a parameter.
            if (!XSharp.RT.Functions.Empty(cValue))
            {
                XSharp.RT.Functions.AAdd(aWhere, cFieldName + " " + cOp + " ? ");
                XSharp.RT.Functions.AAdd(aParams, cValue);
            }
        }

        public virtual void AddDateIntervalFilter(string cFieldName, __Date cValue, __Date cValue2)
        {
            if (!XSharp.RT.Functions.Empty(cValue))
            {
                // Two placeholders take two parameters in order, lower bound then upper. Only the
                // lower bound is tested for emptiness here.
                XSharp.RT.Functions.AAdd(aWhere, "(" + cFieldName + " > ? AND " + cFieldName + " < ? )");
                XSharp.RT.Functions.AAdd(aParams, cValue);
                XSharp.RT.Functions.AAdd(aParams, cValue2);
            }
        }

        public virtual void AddExactStringFilter(string cFieldName, string cValue)
        {
            XSharp.RT.Functions.AAdd(aWhere, cFieldName + " = ?");
            // The value is trimmed with AllTrim and is not tested for emptiness, unlike in
            // AddStringFilter, so an empty string still adds a condition.
            XSharp.RT.Functions.AAdd(aParams, XSharp.Core.Functions.AllTrim(cValue));
        }

        public virtual void AddIntFilter(string cFieldName, int nValue)
        {
            // Empty is true for 0, so a zero value adds no condition.
            if (!XSharp.RT.Functions.Empty(nValue))
            {
                XSharp.RT.Functions.AAdd(aWhere, cFieldName + "=?");
                XSharp.RT.Functions.AAdd(aParams, nValue);
            }
        }

        public virtual void AddLogicFilter(string cFieldName, bool lValue)
        {
            // Both true and false add a condition.
            XSharp.RT.Functions.AAdd(aWhere, cFieldName + " = ?");
            XSharp.RT.Functions.AAdd(aParams, lValue);
        }

        public virtual void AddStringFilter(string cFieldName, string cValue)
        {
            if (!XSharp.RT.Functions.Empty(cValue))
            {
                // A value with "*" or "?" becomes a pattern: "*" turns into "%" and "?" into "_",
                // and the match uses ILIKE. For example, "Ab*" becomes "Ab%". A value without
                // either character is compared with "=" and is not trimmed.
                if (XSharp.Core.Functions.Instr("*", cValue) || XSharp.Core.Functions.Instr("?", cValue))
                {
                    cValue = XSharp.RT.Functions.StrTran(cValue, "*", "%");
                    cValue = XSharp.RT.Functions.StrTran(cValue, "?", "_");
                    XSharp.RT.Functions.AAdd(aWhere, cFieldName + " ILIKE ?");
                }
                else
                {
                    XSharp.RT.Functions.AAdd(aWhere, cFieldName + " = ?");
                }
                XSharp.RT.Functions.AAdd(aParams, cValue);
            }
        }

        public virtual void AddStringFilterMultiple(__Array aFieldNames, string cValue)
        {
            uint num = XSharp.RT.Functions.ALen(aFieldNames);
            for (uint nKey = 1u; nKey <= num; nKey += 1u)
            {
                // Each field gets its own condition, and GetWhereCondition joins these with AND,
                // whereas Add joins its attributes with OR.
                AddStringFilter((string)aFieldNames[(int)nKey - 1], cValue);
            }
        }

        public virtual __Array GetParams(params __Usual[] args)
        {
            // The list itself is returned, so changes the caller makes to it change this filter's
            // parameters.
            return aParams;
        }

        public virtual string GetWhereClause(params __Usual[] args)
        {
            if (XSharp.RT.Functions.Empty(aWhere))
            {
                return "";
            }
            // Together with the leading space from GetWhereCondition, this yields " WHERE  a = ?
            // AND b = ?".
            return " WHERE " + GetWhereCondition();
        }

        public virtual string GetWhereClauseOR(params __Usual[] args)
        {
            string text = "";
            uint num2 = XSharp.RT.Functions.ALen(aWhere);
            for (uint nKey = 1u; nKey <= num2; nKey += 1u)
            {
                // The elements are usuals, so the text is concatenated as a usual and then cast
                // back to string.
                text = (string)((__Usual)text + aWhere[(int)nKey - 1]);
                if (nKey < num2)
                {
                    text += " OR ";
                }
            }
            // For example, {"a = ?","b = ?"} gives "(a = ? OR b = ?)". An empty aWhere gives "()".
            return "(" + text + ")";
        }

        public virtual string GetWhereCondition(params __Usual[] args)
        {
            // The leading space lets the result follow a keyword directly. An empty aWhere returns
            // "" before the space is used.
            string text = " ";
            if (XSharp.RT.Functions.Empty(aWhere))
            {
                return "";
            }
            uint num2 = XSharp.RT.Functions.ALen(aWhere);
            for (uint nKey = 1u; nKey <= num2; nKey += 1u)
            {
                text = (string)((__Usual)text + aWhere[(int)nKey - 1]);
                if (nKey < num2)
                {
                    text += " AND ";
                }
            }
            return text;
        }
    }

    public class QueryPartsResult : DBRecord
    {
        /// <summary>A copy of the query parts of oBasedOn (select, joins and their parameters).</summary>
        public QueryPartsResult(QueryPartsResult oBasedOn) : base(oBasedOn.ID, oBasedOn.Project)
        {
            cSelectPart = oBasedOn.cSelectPart;
            cFromPart = oBasedOn.cFromPart;
            cLeftFromPart = oBasedOn.cLeftFromPart;
            // AClone gives the new object its own lists, so later AddFromPart or AddLeftFromPart
            // calls on either object leave the other's lists untouched.
            aFromParams = XSharp.RT.Functions.AClone(oBasedOn.aFromParams);
            aLeftFromParams = XSharp.RT.Functions.AClone(oBasedOn.aLeftFromParams);
            aFromParts = XSharp.RT.Functions.AClone((XSharp.__Array)oBasedOn.aFromParts);
            aLeftFromParts = XSharp.RT.Functions.AClone((XSharp.__Array)oBasedOn.aLeftFromParts);
        }

        protected string   cSelectPart   = "";
        protected string   cFromPart     = "";
        protected string   cLeftFromPart = "";
        protected XSharp.__Array aFromParams;
        protected XSharp.__Array aLeftFromParams;
        /// <summary>
        /// The part lists are held as usuals and are cast to __Array wherever they are read or
        /// changed.
        /// </summary>
        protected XSharp.__Usual aFromParts;
        protected XSharp.__Usual aLeftFromParts;

        public virtual XSharp.__Array FromParams
        {
            get
            {
                return aFromParams;
            }
        }

        public virtual string FromPart
        {
            get {
                return   cFromPart;
            }
        }

        public virtual XSharp.__Array LeftFromParams
        {
            get
            {
                return aLeftFromParams;
            }
        }

        public virtual string LeftFromPart
        {
            get {
                return   cLeftFromPart;
            }
        }

        public virtual string SelectPart
        {
            get {
                return   cSelectPart;
            }
            set {
                cSelectPart     = value;
            }
        }

        public override bool Load(SQLQuery oQuery)
        {
            return false;
        }

        public override bool Save()
        {
            return false;
        }

        public virtual void AddFromPart(string cRelation, __Array aJoinParams)
        {
            // A null or empty relation is ignored. The duplicate test is an AScan on the exact
            // relation text, and a repeat adds neither its parameters nor a second JOIN.
            if (cRelation != null && cRelation.Length > 0 && XSharp.RT.Functions.AScan((__Array)aFromParts, cRelation) == 0)
            {
                XSharp.RT.Functions.AAdd((__Array)aFromParts, cRelation);
                Library_XSharp.Functions.AAppend(aFromParams, aJoinParams);
                // For example, starting from "" and adding "t ON t.id = x.t_id" gives " JOIN t ON
                // t.id = x.t_id".
                cFromPart = cFromPart + " JOIN " + cRelation;
            }
        }

        public virtual void AddLeftFromPart(string cRelation, __Array aJoinParams)
        {
            if (cRelation != null && cRelation.Length > 0 && XSharp.RT.Functions.AScan((__Array)aLeftFromParts, cRelation) == 0)
            {
                XSharp.RT.Functions.AAdd((__Array)aLeftFromParts, cRelation);
                Library_XSharp.Functions.AAppend(aLeftFromParams, aJoinParams);
                cLeftFromPart = cLeftFromPart + " LEFT JOIN " + cRelation;
            }
        }

        public virtual bool ContainsLeftFromPart(string cQueryPart)
        {
            return _ContainsQueryPart(cQueryPart, cLeftFromPart, (__Array)aLeftFromParts);
        }

        public virtual bool ContainsFromPart(string cQueryPart)
        {
            return _ContainsQueryPart(cQueryPart, cFromPart, (__Array)aFromParts);
        }

        public virtual bool _ContainsQueryPart(string cQueryPart, string cQueryParts, __Array aQueryParts)
        {
            // Empty joined text means the relation is not present. Otherwise a non-empty list is
            // searched for an exact entry, and only with an empty list does the check fall back to
            // a substring search of the joined text.
            if (XSharp.RT.Functions.Empty(cQueryParts))
            {
                return false;
            }
            if (!XSharp.RT.Functions.Empty(aQueryParts))
            {
                return XSharp.RT.Functions.AScan(aQueryParts, cQueryPart) != 0;
            }
            return cQueryParts.Contains(cQueryPart);
        }

        public QueryPartsResult(int nId, Project oProject) : base(nId, oProject)
        {
            // Here the lists start empty; the copy constructor clones them instead. The string
            // parts start as "" through their initializers.
            aFromParams      = new __Array(new __Usual[0]);
            aFromParts       = new __Array(new __Usual[0]);
            aLeftFromParams  = new __Array(new __Usual[0]);
            aLeftFromParts   = new __Array(new __Usual[0]);
        }
    }
}
