/*
 * Imports a non-negative number into one property of a database item, chosen by the symbol given
 * at construction and accessed late-bound by name. Empty cells count as 0 and numeric strings are
 * parsed. The item is written only when the value differs, and in that case the logger's current
 * row is marked as affected.
 */
using VO;
using System.Windows;
using Library_XSharp;
using Languages;
using XSharp;
using RT = XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public class RoomAreaImportAttribute : ImportAttribute
    {
        /// <summary>
        /// Name of the item property, read with IVarGet and written with IVarPut.
        /// </summary>
        protected __Symbol symAssign;

        public RoomAreaImportAttribute(string cName, __Symbol symAssign, Project oProject)
            : base(cName, oProject)
        {
            this.symAssign = symAssign;
        }

        /// <summary>
        /// Example: a numeric cell of 12.5 with the property at 10 passes the sign check, is
        /// written and flags the row. A cell equal to the stored value returns true without
        /// writing. The unit arguments are not read.
        /// </summary>
        protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
        {
            __Usual uOrgVal = uValue;
            if (uOrgVal == __Usual._NIL)
            {
                uOrgVal = 0; //leer
            }
            if (RT.Functions.IsString(uOrgVal))
            {//wenn es sich um eine Zeichenfolge handelt
             //überprüfen, ob sie sich in einen Float-Wert umwandeln lässt
                if (IsStringNumeric((string)uOrgVal))
                {//Ja
                    // Parsed with double.Parse; a string that fails IsStringNumeric stays a string
                    // and is rejected below.
                    uOrgVal = double.Parse((string)uOrgVal);
                }
            }

            if (RT.Functions.IsNumeric(uOrgVal))
            {
                __Float nOldVal = (__Float)RT.Functions.IVarGet(oItem, (string)this.symAssign);
                __Float nVal = (__Float)uOrgVal;
                if (nVal < 0)
                {
                    oLogger.LogErrCol(this, Language.GetLang("LANG_FIELD_MUST_BE_POSITIVE") + ": " + RT.Functions.AsString(nVal));
                    return false;
                }
                else
                {
                    // Skipping unchanged values keeps CurrentRowAffected false for rows that
                    // import identical data.
                    if (nOldVal != nVal)
                    {
                        RT.Functions.IVarPut(oItem, (string)this.symAssign, nVal);
                        this.oLogger.CurrentRowAffected = true;
                    }
                }
            }
            else
            {
                // The non-numeric error is logged and the import of this value fails.
                oLogger.LogErrCol(this, Language.GetLang("LANG_ISNOTNUMERIC") + ": " + RT.Functions.AsString(uOrgVal));
                return false;
            }
            return true;
        }
    }
}
