/*
 * Represents one importable spreadsheet column: it checks a cell value and writes it into a
 * database item. The caller sets DataCol, ColOffset, Logger and, if wanted, a GUI element, then
 * calls CheckIfDataColumnIsValid. Only after that check succeeds does ExcelColAsInt return a real
 * column number. ImportData then takes the cell at DataColInRow from the row array and passes it
 * to the subclass's DoImportData, which may use ValidateData to convert the raw value by a type
 * code. Failures go to the shared logger, and MarkError and ClearError keep the error flag and the
 * GUI element's highlight in step.
 */
using System;
using VO;
using System.Windows;
using Infrastructure;
using Integration.Office;
using Library_XSharp;
using Languages;
using XSharp;
using RT = XSharp.RT;
using Core = XSharp.Core;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Abstract base whose instances are not persisted, because Load and Save both return false.
    /// The DBRecord base supplies the Name that labels and log lines show.
    /// </summary>
    public abstract class ImportAttribute : DBRecord
    {
        #region Members

        /// <summary>
        /// When true, IncludeInImport reports true whatever lIncludeInImport holds.
        /// </summary>
        protected bool lMandatory;
        /// <summary>
        /// Subtracted from the spreadsheet column number to get the 1-based position in the data
        /// row, for rows that do not start at the first sheet column.
        /// </summary>
        protected int nColOffset;
        /// <summary>
        /// Must be set through Logger before importing. ImportData and ImportDataValue return false
        /// while it is empty, and ValidateData writes every failure to it.
        /// </summary>
        protected MsgLoggerBase oLogger;
        /// <summary>
        /// Set only by CheckIfDataColumnIsValid; while it is false, ExcelColAsInt yields 0.
        /// </summary>
        private bool lDataColIsValid = false;
        /// <summary>
        /// Optional UI element that receives a late-bound _MarkElement call from MarkError and
        /// ClearError; if it is left empty, no marking is attempted.
        /// </summary>
        protected object oDataColGUIElement;
        /// <summary>
        /// Column letters as entered; CheckIfDataColumnIsValid trims and uppercases this value in
        /// place.
        /// </summary>
        protected string cDataCol = "";
        protected bool lIncludeInImport;
        protected bool lError = false;
        /// <summary>
        /// The row passed to the latest ImportData call, exposed to subclasses through
        /// CurrentDataRow so that DoImportData can read other cells of the same row.
        /// </summary>
        private XSharp.__Array aCurrentDataRow = null;
        #endregion

        /// <summary>
        /// Passes 0 as the first DBRecord argument and stores the name that Label and the logger's
        /// column messages show.
        /// </summary>
        public ImportAttribute(string cName, Project oProject) : base(0, oProject)
        {
            this.cName = cName;
        }

        public virtual string AttributeStringId
        {
            get
            {
                // Returns an empty string unless a subclass overrides it.
                return "";
            }
        }

        public virtual object ColGuiElement
        {
            set
            {
                // Setter only; the element is used by MarkError and ClearError.
                this.oDataColGUIElement = value;
            }
        }

        public int ColOffset
        {
            get { return this.nColOffset; }
            set { this.nColOffset = value; }
        }

        public virtual string DataCol
        {
            get { return this.cDataCol; }
            set
            {
                this.cDataCol = value;
            }
        }

        public virtual int DataColInRow
        {
            get
            {
                // Worked example: if the column resolves to 5 and ColOffset is 2, the result is 3,
                // and ImportData reads aDataRow[2]. Before a successful CheckIfDataColumnIsValid
                // the result is 0 minus the offset.
                return this.ExcelColAsInt - nColOffset;
            }
        }

        public virtual int ExcelColAsInt
        {
            get
            {
                // Columns that have not passed CheckIfDataColumnIsValid are not parsed, so callers
                // must run that check first to get a nonzero column.
                if (!this.lDataColIsValid)
                {
                    return 0;
                }
                return ExcelUtils.ColumnNumberFromAddress(this.cDataCol);
            }
        }

        //Import this attribute?
        public virtual bool IncludeInImport
        {
            get
            {
                // Mandatory attributes are always imported, so the stored choice is ignored for
                // them.
                if (this.IsMandatory)
                    return true;
                return this.lIncludeInImport;
            }
            set
            {
                this.lIncludeInImport = value;
                // Raises the change notification for IncludeInImport so bindings refresh; the
                // getter may still report true for mandatory attributes.
                this.OnPropertyChanged("IncludeInImport");
            }
        }

        public virtual bool IsError
        {
            get
            {
                return this.lError;
            }
        }

        public virtual bool IsMandatory
        {
            get
            {
                return this.lMandatory;
            }
            set
            {
                this.lMandatory = value;
            }
        }

        public virtual string Label // Label im UserInterface (für Übersetzung)
        {
            get { return this.Name; } //sollte in den Subklassen überschrieben werden
        }

        public virtual MsgLoggerBase Logger
        {
            set
            {
                this.oLogger = value;
            }
        }

        //Import this for a given item (implement in all subclasses!!!)
        protected abstract bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null);

        /// <summary>
        /// Null until ImportData is first called; afterwards it holds the last row passed in, even
        /// if that row was empty.
        /// </summary>
        protected virtual __Array CurrentDataRow
        {
            get
            {
                return this.aCurrentDataRow;
            }
        }
        /// <summary>
        /// Normalises cDataCol to trimmed upper case before checking it, so " ab " is stored as
        /// "AB". A failed check flags the attribute through MarkError and leaves ExcelColAsInt
        /// returning 0. Success does not clear an earlier error.
        /// </summary>
        public virtual bool CheckIfDataColumnIsValid()
        {
            this.cDataCol = Core.Functions.AllTrim(Core.Functions.Upper(this.cDataCol));
            // Reset first so that a previously valid column does not stay valid after DataCol is
            // changed to something invalid.
            this.lDataColIsValid = false;
            if (ExcelUtils.IsValidColumnId(this.cDataCol))
            {
                this.lDataColIsValid = true;
            }
            if (!this.lDataColIsValid)
            {
                MarkError();
            }
            return this.lDataColIsValid;
        }

        /// <summary>
        /// Formats a list of options for error messages: plain entries are quoted, and each pair
        /// entry contributes both of its elements. Example: {"A", {"k", "v"}} gives "('A', 'k',
        /// 'v')"; an empty array gives "()".
        /// </summary>
        protected virtual string _OptionsAsString(__Array aOptions)
        {
            string cOutString = "";
            cOutString = "(";
            // The counter is 1-based, and each access subtracts 1 for the zero-based indexer.
            for (uint nCnt = 1; nCnt <= aOptions.Length; nCnt++)
            {

                // The ", " separator goes only before entries after the first; the two elements of
                // one pair are joined by "', '".
                if (RT.Functions.IsArray(aOptions[(int)nCnt - 1]))
                {
                    cOutString = (string)(cOutString + ((nCnt != 1 ? ", " : "") + "'") + ((__Array)aOptions[(int)nCnt - 1])[0] + "', '" + ((__Array)aOptions[(int)nCnt - 1])[1] + "'");
                }
                else
                {
                    cOutString = (string)(cOutString + ((nCnt != 1 ? ", " : "") + "'") + aOptions[(int)nCnt - 1] + "'");
                }
            }
            cOutString = cOutString + ")";
            return cOutString;
        }

        /// <summary>
        /// Case-insensitive membership test that uppercases both sides. Every element is cast to
        /// string, so the array must hold only strings.
        /// </summary>
        private static bool _ContainsUpper(__Array aValues, string cValue)
        {
            for (uint nCnt = 1; nCnt <= RT.Functions.ALen(aValues); nCnt++)
            {
                if (Core.Functions.Upper((string)aValues[(int)nCnt - 1]) == Core.Functions.Upper(cValue))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Converts uVal in place according to cDataType and returns false, after logging to
        /// oLogger, at the first rule it breaks. Type codes: "C"/"CP" text; "N"/"P" number, with P
        /// non-negative; "I"/"IP" whole number, with IP non-negative; "D" date; "S"/"SO" a choice
        /// from aOptionsForSelect; "L" logical. Any other code leaves uVal untouched and returns
        /// true.
        /// </summary>
        protected virtual bool ValidateData(ref __Usual uVal, string cDataType, __Array aOptionsForSelect)
        {
            string cVal = "";
            bool lRetVal;
            __Array aLogicDataYes, aLogicDataNo;
            uint nItem, nLen, nASCIIVal;
            bool lFound, lDecPointDone, lIsNumeric;
            String cCleanString   ;
            double nParsed;
            if ((cDataType == "C") || (cDataType == "CP"))
            {
                // Text types never fail; the cell is only converted to a string.
                uVal = Library_XSharp.Functions.FromExcelToString(uVal); // convert Excel Non-String to String
            }
            else
            {
                if ((cDataType == "N") || (cDataType == "P"))
                {
                    // An empty cell becomes "" here and then "0" below, so it validates as zero.
                    if (uVal == __Usual._NIL)
                    {
                        uVal = "";
                    }
                    if (RT.Functions.IsString(uVal))
                    {//wenn es sich um eine Zeichenfolge handelt
                     //überprüfen, ob sie sich in einen Float-Wert umwandeln lässt
                        lDecPointDone = false; // maximal ein Dezimalkomma
                        lIsNumeric = true;
                        cCleanString = (string)uVal;
                        // Spaces are removed so that digit grouping such as "1 234" passes the
                        // character scan.
                        cCleanString = RT.Functions.StrTran(cCleanString, " ", ""); //leerzeichen entfernen
                        if (RT.Functions.Empty(cCleanString))
                            cCleanString = "0";
                        nLen = (uint)cCleanString.Length;
                        // Accepts only digits plus at most one comma or period (ASCII 44 or 46); a
                        // sign or a second separator stops the scan. Example: "1234,5" passes and
                        // is converted, while "1.234,5" fails at the second separator and stays a
                        // string.
                        for (nItem = 1; nItem <= nLen; nItem++)
                        {
                            nASCIIVal = Core.Functions.Asc(RT.Functions.SubStr(cCleanString, (int)nItem, 1));
                            if ((nASCIIVal == 44) || (nASCIIVal == 46))
                            {
                                if (lDecPointDone)
                                {
                                    lIsNumeric = false;
                                    break;
                                }
                                lDecPointDone = true;
                            }
                            else if (nASCIIVal < 48 || nASCIIVal > 57)
                            {
                                lIsNumeric = false;
                                break;
                            }
                        }
                        // Only strings that pass the scan are converted here; any others are left
                        // for the TryParse below.
                        if (lIsNumeric)
                        {
                            uVal = Library_XSharp.Functions.FromDBToFloat(cCleanString);
                        }

                    }
                    // Final check for both N and P: the value, converted or not, must parse as a
                    // double in the current culture.
                    if (!double.TryParse(RT.Functions.AsString(uVal), out nParsed))
                    {
                        //Bearbeitung protokollieren
                        oLogger.LogErrCol(this, Language.GetLang("LANG_ISNOTNUMERIC") + ": " + RT.Functions.AsString(uVal) );
                        return false;
                    }
                    if (cDataType == "P")
                    {//Preis ohne MWST
                        // Converted again so that the sign check below compares a number even when
                        // uVal is still a string.
                        uVal = Library_XSharp.Functions.FromDBToFloat(uVal);//umwandeln in Float
                        if (uVal < 0)
                        {
                            oLogger.LogErrCol(this, Language.GetLang("LANG_POSITIVE_PRICE")+ ": " + RT.Functions.AsString(uVal));
                            return false;
                        }
                    }
                }
                else
                {
                    // Whole-number branch: unlike N, an empty cell is an error here rather than
                    // zero.
                    if ((cDataType == "I") || (cDataType == "IP"))
                    {
                        if (uVal == __Usual._NIL)
                        {
                            uVal = "";
                        }
                        if (RT.Functions.IsString(uVal))
                        {//wenn es sich um eine Zeichenfolge handelt
                         //überprüfen, ob sie sich in einen Float-Wert umwandeln lässt
                            lIsNumeric = true;
                            cCleanString = (string)uVal;
                            cCleanString = RT.Functions.StrTran(cCleanString, " ", ""); //leerzeichen entfernen
                            if (RT.Functions.Empty(cCleanString))
                            {
                                oLogger.LogErrCol(this, Language.GetLang("LANG_NUMBER_NOT_PROVIDED"));
                                return false;
                            }
                            // A string that parses but has a fraction is converted here and then
                            // rejected by the integer check below.
                            if (!double.TryParse(cCleanString, out nParsed))
                            {
                                oLogger.LogErrCol(this, Language.GetLang("LANG_ISNOTNUMERIC") + ": " + RT.Functions.AsString( uVal ));
                                return false;
                            }
                            else
                            {
                                uVal = Library_XSharp.Functions.FromDBToFloat(cCleanString);
                            }
                        }
                        if (RT.Functions.IsNumeric(uVal))
                        {
                            // Example: 3.5 floors to 3, which differs, so it is rejected; 4.0
                            // passes and is stored as the float 4.
                            if (__Usual.__InexactNotEquals(RT.Functions.Floor(uVal), uVal))
                            {
                                oLogger.LogErrCol(this, Language.GetLang("LANG_NUMBER_NOT_INTEGER"));
                                return false;
                            }
                            uVal = (__Float)RT.Functions.Floor(uVal);
                        }
                        else
                        {
                            oLogger.LogErrCol(this, Language.GetLang("LANG_ISNOTNUMERIC") + ": " + RT.Functions.AsString(uVal));
                            return false;
                        }
                        // Zero passes the IP check; only values below zero fail.
                        if ((cDataType == "IP") && (uVal < 0))
                        {
                            oLogger.LogErrCol(this, Language.GetLang("LANG_NUMBER_MUST_BE_POSITIVE"));
                            return false;
                        }
                    }
                    else
                    {
                        if (cDataType == "D")
                        {
                            bool lDateOK = true;
                            // An empty cell or an empty string becomes the null date and is
                            // accepted; other strings are parsed with DateTime.TryParse in the
                            // current culture.
                            if (uVal == __Usual._NIL)
                            {
                                uVal = __Date.NullDate();
                            }
                            else if (RT.Functions.IsString(uVal))
                            {
                                string cVal2 = (string)uVal;
                                if(RT.Functions.Empty(cVal2))
                                {
                                    uVal = __Date.NullDate();
                                }
                                else
                                {
                                    DateTime parsedDateTime;
                                    if (DateTime.TryParse(cVal2, out parsedDateTime))
                                    {
                                        uVal = new __Date(parsedDateTime);
                                    }
                                    else
                                    {
                                        lDateOK = false;
                                    }
                                }
                            }
                            else if (!RT.Functions.IsDate(uVal))
                            {
                                lDateOK = false;
                            }
                            if (lDateOK == false)
                            {
                                oLogger.LogErrCol(this, Language.GetLang("LANG_NOTDATE") + ": " + RT.Functions.AsString( uVal ));
                                return false;
                            }
                        }
                        else
                        {
                            if ((cDataType == "S") || (cDataType == "SO"))
                            {//String bzw. Select/Float Selector
                                // The cell is converted to text once, and the matching below
                                // compares this text rather than the raw cell.
                                cVal = Library_XSharp.Functions.FromExcelToString(uVal);

                                lFound = false;
                                nLen = RT.Functions.ALen(aOptionsForSelect);
                                for (nItem = 1; nItem <= nLen; nItem++)
                                {
                                    if (lFound)
                                        break;
                                    // A pair entry matches on either element and always yields its
                                    // second element, so a cell holding the first element is
                                    // replaced by the second. A plain entry yields itself.
                                    if (RT.Functions.IsArray(aOptionsForSelect[(int)nItem - 1]))
                                    {
                                        if (((__Array)aOptionsForSelect[(int)nItem - 1])[0] == cVal ||
                                            ((__Array)aOptionsForSelect[(int)nItem - 1])[1] == cVal)
                                        {
                                            uVal = ((__Array)aOptionsForSelect[(int)nItem - 1])[1];
                                            lFound = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (aOptionsForSelect[(int)nItem - 1] == cVal) // ist der Wert im Array enthalten?
                                        {
                                            uVal = aOptionsForSelect[(int)nItem - 1];
                                            lFound = true;
                                            break;
                                        }
                                    }
                                }
                                // Only "S" accepts an empty cell without a match; "SO" requires a
                                // listed option.
                                if (cDataType == "S")
                                {
                                    if (RT.Functions.Empty(cVal))
                                    {//leerer Wert erlaubt
                                        lFound = true;
                                    }
                                }
                                // On failure, the message lists the allowed options through
                                // _OptionsAsString.
                                if (!lFound)
                                {//nichts gefunden
                                    oLogger.LogErrCol(this, Library_XSharp.Functions.StringMergeArray(Language.GetLang("LANG_IS_NOT_VALID_OPTION"), 
                                        new __Array(new __Usual[] { "'" + cVal + "'", _OptionsAsString(aOptionsForSelect) })));
                                    return false;
                                }
                            } else {
                                if (cDataType == "L")
                                {//logischer Wert
                                    // Logical cells pass straight through. Anything else is
                                    // matched as text against the yes and no word lists, ignoring
                                    // case.
                                    if (RT.Functions.IsLogic(uVal))
                                    {
                                        lRetVal = uVal;
                                    }
                                    else
                                    {
                                        aLogicDataYes = new __Array(new __Usual[] { "1", "TRUE", "X", Language.GetLang("LANG_YES") });
                                        // An empty cell counts as no.
                                        aLogicDataNo = new __Array(new __Usual[] { "0", "FALSE", "", Language.GetLang("LANG_ANSWER_NO") });
                                        // Single first letters are accepted only when the
                                        // localized yes and no words start with different letters,
                                        // so one shared letter cannot be read both ways.
                                        if (Core.Functions.Left(Language.GetLang("LANG_YES"), 1) != Core.Functions.Left(Language.GetLang("LANG_ANSWER_NO"), 1))
                                        {
                                            RT.Functions.AAdd(aLogicDataYes, Core.Functions.Left(Language.GetLang("LANG_YES"), 1));
                                            RT.Functions.AAdd(aLogicDataNo, Core.Functions.Left(Language.GetLang("LANG_ANSWER_NO"), 1));
                                        }
                                        cVal = Library_XSharp.Functions.FromExcelToString(uVal);
                                        // The yes list is checked first, so a value found in both
                                        // lists counts as true.
                                        if (_ContainsUpper(aLogicDataYes, cVal))
                                        {
                                            lRetVal = true;
                                        }
                                        else
                                        {
                                            if (_ContainsUpper(aLogicDataNo, cVal))
                                            {
                                                lRetVal = false;
                                            }
                                            else
                                            {//nichts gefunden
                                                oLogger.LogErrCol(this, Library_XSharp.Functions.StringMergeArray(Language.GetLang("LANG_IS_NOT_VALID_OPTION"),
                                                new __Array(new __Usual[] { "'" + cVal + "'", _OptionsAsString(aLogicDataYes) + " " + Language.GetLang("LANG_OR") + " " + _OptionsAsString(aLogicDataNo) })));
                                                return false;
                                            }
                                        }
                                    }
                                    // Matched non-logical input is replaced by a real logical
                                    // value.
                                    uVal = lRetVal;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the flag and, when a GUI element is attached, sends it a late-bound _MarkElement
        /// request for normal marking. The params argument is not read.
        /// </summary>
        public virtual void ClearError(params __Usual[] p)
        {
            this.lError = false;
            if (!RT.Functions.Empty(this.oDataColGUIElement))
                RT.Functions.__InternalSend((__Usual)this.oDataColGUIElement, "_MarkElement", new __Usual[] { new __Usual(Infrastructure.DynGUI.MarkType.Normal) });
        }

        /// <summary>
        /// Always returns false; attributes are not loaded from the database.
        /// </summary>
        public override bool Load(SQLQuery oQuery)
        {
            return false;
        }

        /// <summary>
        /// Always returns false; nothing is saved.
        /// </summary>
        public override bool Save()
        {
            return false;
        }

        /// <summary>
        /// Records the row before the emptiness checks, so CurrentDataRow reflects this call even
        /// when it returns false. The cell is read at DataColInRow - 1 because DataColInRow is
        /// 1-based and the indexer is zero-based. The unit arguments of DoImportData stay null.
        /// </summary>
        public bool ImportData(DBItem oItem, __Array aDataRow)
        {
            this.aCurrentDataRow = aDataRow;
            if (RT.Functions.Empty(aDataRow))
                return false;
            if (RT.Functions.Empty(oItem) || RT.Functions.Empty(oLogger))
                return false;
            __Usual uValue = aDataRow[this.DataColInRow-1];
            return this.DoImportData(oItem, uValue);
        }

        /// <summary>
        /// Works like ImportData but takes one value directly, without a row, and forwards the
        /// optional type, name and prefix strings. CurrentDataRow is not updated.
        /// </summary>
        public bool ImportDataValue(DBItem oItem, object oValue, string cUType = null, string cUName = null, string cUPrefix = null)
        {
            if (RT.Functions.Empty(oItem) || RT.Functions.Empty(oLogger))
                return false;
            __Usual uValue = (__Usual)oValue;
            return this.DoImportData(oItem, uValue, cUType, cUName, cUPrefix);
        }

        /// <summary>
        /// Sets the error flag and, when a GUI element is attached, asks it through a late-bound
        /// _MarkElement call to show error marking.
        /// </summary>
        public virtual void MarkError(params __Usual[] p)
        {
            this.lError = true;
            if (!RT.Functions.Empty(this.oDataColGUIElement))
                RT.Functions.__InternalSend((__Usual)this.oDataColGUIElement, "_MarkElement", new __Usual[] { new __Usual(Infrastructure.DynGUI.MarkType.Error) });
        }
       
        /// <summary>
        /// Uses float.TryParse in the current culture. RoomAreaImportAttribute calls it to decide
        /// whether a string should be parsed.
        /// </summary>
        protected virtual bool IsStringNumeric(string uValue)
        {
            float test;
            if (float.TryParse(uValue, out test))
            {
                // is a number
                return true;
            }
            return false;
        }
    }
}
