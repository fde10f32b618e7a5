/*
 * A manager that derives all its attribute lists from one source, _BuildAttribs, which a subclass
 * overrides to return an array of AllAttribInfo. Each list method calls it afresh and converts
 * every entry to the wanted kind. Entries whose conversion is empty are dropped, and the column
 * lists also filter by symbol. The three prefixes are passed to the column, search and export
 * conversions.
 */
using System.Collections;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class OldManager : Manager
    {
        protected string cColumnPrefix;
        protected string cSearchPrefix;
        protected string cExportPrefix;
        /// <summary>
        /// The prefixes have no initializer, so each becomes an empty string here; a subclass
        /// constructor can set them afterwards.
        /// </summary>
        public OldManager(Project oProject) : base(oProject)
        {
            cColumnPrefix = cColumnPrefix ?? "";
            cSearchPrefix = cSearchPrefix ?? "";
            cExportPrefix = cExportPrefix ?? "";
        }
        public virtual System.Collections.ArrayList ImportAttributesList
        {
            get
            {
                ArrayList aRet = new ArrayList();
                __Array aAtt = _BuildAttribs();
                ImportAttribute oImp;
                uint nLen = XSharp.RT.Functions.ALen(aAtt);
                for (uint i = 1; i <= nLen; i++)
                {
                    // Import conversion takes the project rather than a prefix.
                    oImp = ((AllAttribInfo)__Usual.ToObject(aAtt[(int)i - 1])).AsImportAttribute(oProject);
                    if (!XSharp.RT.Functions.Empty(oImp))
                        aRet.Add(oImp);
                }
                return aRet;
            }
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual __Array _BuildAttribs(params __Usual[] _)
        {
            // To be overridden
            Library_XSharp.Functions.DebugOutput("ERROR - must be overwritten");
            return null;
        }
        override public __Array SearchAttribs()
        {
            __Array aRet = new __Array();
            __Array aAtt = _BuildAttribs();
            AbstractSimpleSearchAttribute oItem;
            uint nLen = XSharp.RT.Functions.ALen(aAtt);
            for (uint i = 1; i <= nLen; i++)
            {
                oItem = ((AllAttribInfo)__Usual.ToObject(aAtt[(int)i - 1])).AsAbstractSimpleSearchAttribute(oProject, cSearchPrefix);
                if (!XSharp.RT.Functions.Empty(oItem))
                    XSharp.RT.Functions.AAdd(aRet, oItem);
            }
            return aRet;
        }

        /// <summary>
        /// Built through ImportAttributesList and converted to an XSharp array, so both forms hold
        /// the same items.
        /// </summary>
        override public __Array ImportAttribs()
        {
            return Library_XSharp.Functions.ToVoArray(ImportAttributesList.ToArray());
        }


        override public __Array DbRecordColumns(__Array aDontIncludeSyms)
        {
            __Array aRet = new __Array();
            __Array aAtt = _BuildAttribs();
            DBRecordListColumn oItem;
            uint nLen = XSharp.RT.Functions.ALen(aAtt);
            for (uint i = 1; i <= nLen; i++)
            {
                oItem = ((AllAttribInfo)__Usual.ToObject(aAtt[(int)i - 1])).AsDBRecordListColumn(cColumnPrefix);
                // AScan returns 0 when the symbol is absent from aDontIncludeSyms, so only columns
                // not listed there are kept.
                if (!XSharp.RT.Functions.Empty(oItem) && XSharp.RT.Functions.AScan(aDontIncludeSyms, oItem.NameSym) == 0)
                    XSharp.RT.Functions.AAdd(aRet, oItem);
            }
            return aRet;
        }

        override public __Array DbRecordColumnsVAR(__Array aDontIncludeSyms, __Array aDefaultOnSyms)
        {
            __Array aRet = new __Array();
            __Array aAtt = _BuildAttribs();
            AllAttribInfo oS;
            DBRecordListColumn oItem;
            uint nLen = XSharp.RT.Functions.ALen(aAtt);
            for (uint i = 1; i <= nLen; i++)
            {
                oS = (AllAttribInfo)__Usual.ToObject(aAtt[(int)i - 1]);
                oItem = oS.AsDBRecordListColumn(cColumnPrefix);
                // Only attributes with nSymVarType 0 qualify. Example: a kept column whose symbol
                // is in aDefaultOnSyms gets IncludeOption 3, and any other kept column gets 4.
                if (!XSharp.RT.Functions.Empty(oItem) && oS.nSymVarType == 0 && XSharp.RT.Functions.AScan(aDontIncludeSyms, oItem.NameSym) == 0)
                {
                    if (XSharp.RT.Functions.AScan(aDefaultOnSyms, oItem.NameSym) > 0)
                        oItem.IncludeOption = 3;
                    else
                        oItem.IncludeOption = 4;
                    XSharp.RT.Functions.AAdd(aRet, oItem);
                }
            }
            return aRet;
        }

        override public __Array ExportAttributes()
        {
            __Array aRet = new __Array();
            __Array aAtt = _BuildAttribs();
            ExportAttribute oItem;
            uint nLen = XSharp.RT.Functions.ALen(aAtt);
            for (uint i = 1; i <= nLen; i++)
            {
                // Uses cExportPrefix, while DbRecordColumns uses cColumnPrefix and SearchAttribs
                // uses cSearchPrefix.
                oItem = ((AllAttribInfo)__Usual.ToObject(aAtt[(int)i - 1])).AsExportAttribute(cExportPrefix);
                if (!XSharp.RT.Functions.Empty(oItem))
                    XSharp.RT.Functions.AAdd(aRet, oItem);
            }
            return aRet;
        }
    }
}
