/*
 * Common base for the managers that tie a project to its data. It holds a result cursor,
 * oCurrentQuery, that Has, Skip and EndGet walk and close; nothing here assigns it, so a subclass
 * must open it first. Saved searches of type cReportSavedType are loaded once and cached until
 * ResetSavedSearches. _BuildLevelTree turns a flat level query into a tree under a given top item,
 * and the attribute lists are left abstract.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public abstract class Manager
    {
        protected Project oProject;
        protected SQLQuery oCurrentQuery;
        protected __Array aSavedSearches;
        protected bool lSavedSearchesLoaded;
        /// <summary>
        /// Must be set, by a subclass or through SavedSearchType, before SavedSearches returns
        /// anything.
        /// </summary>
        protected string cReportSavedType = "";

        public Manager(Project oProject)
        {
            this.oProject = oProject;
        }
        public virtual Project Project
        {
            get
            {
                return oProject;
            }
        }
        public virtual __Array SavedSearches
        {
            get
            {
                // Without a type nothing is cached, so a read after the type is set still loads.
                if (XSharp.RT.Functions.Empty(cReportSavedType))
                {
                    Library_XSharp.Functions.DebugOutput("WARNING unable to load saved reports. Set class variable cReportSavedType in manager in order to support this.");
                    return null;
                }
                if (lSavedSearchesLoaded)
                    return aSavedSearches;
                // The flag is set before querying, so a failed query leaves an empty cached array
                // until ResetSavedSearches is called. Changing SavedSearchType does not reset the
                // cache either.
                lSavedSearchesLoaded = true;
                aSavedSearches = new __Array();
                // Matches rows of this type that are shared (no username) or belong to the
                // database session's current_user, sorted by name.
                string cQuery = "SELECT * from report_saved WHERE type = ? AND (username IS NULL OR username = current_user) ORDER BY name";
                SQLQuery oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { cReportSavedType }), false);
                if (oQuery.Success)
                {
                    while (!oQuery.EOF)
                    {
                        SearchViewWindowResult oRes = new SearchViewWindowResult(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("id")), oProject);
                        // Rows whose SearchViewWindowResult fails to load are skipped.
                        if (oRes.Load(oQuery))
                            XSharp.RT.Functions.AAdd(aSavedSearches, oRes);
                        oQuery.Skip(1);
                    }
                }
                oQuery.Close();
                return aSavedSearches;
            }
        }

        public virtual String SavedSearchType
        {
            get
            {
                return cReportSavedType;
            }
            set
            {
                cReportSavedType = value;
            }
        }
        public virtual void NotifyChange(__Symbol sNotification)
        {
            // Late-bound call of the shell window's notify method with the given symbol.
            XSharp.RT.Functions.Send(oProject.ShellWindow, global::h._notify, sNotification);
        }

        /// <summary>
        /// Builds the tree in two passes because a child row may come before its parent. Example:
        /// rows A (ID 1, parent 0), B (ID 2, parent 1) and C (ID 3, parent 9) put A under oTopLevel
        /// because 0 is empty. C also goes under oTopLevel because 9 is not in the result, and B
        /// goes under A.
        /// </summary>
        public virtual bool _BuildLevelTree(LevelItemFactory oFactory, __Array aQueryParams, LevelItem oTopLevel)
        {
            LevelItem oChild = null;
            SQLQuery oQuery = new SQLQuery(oFactory.Query, aQueryParams);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return false;
            }
            __Array aLevels = new __Array();
            // Sized at twice the row count; maps each item ID to its item for the parent lookup.
            HashMap oLevels = new HashMap(oQuery.RowCount * 2);
            while (!oQuery.EOF)
            {
                oChild = oFactory.Create(oQuery, oProject);
                oQuery.Skip(1);
                XSharp.RT.Functions.AAdd(aLevels, oChild);
                oLevels.Put((uint)oChild.ID, oChild);
            }
            oQuery.Close();
            uint nLen = XSharp.RT.Functions.ALen(aLevels);
            // Children are appended in row order, so the row order sets sibling order.
            for (uint i = 1; i <= nLen; i++)
            {
                oChild = (LevelItem)__Usual.ToObject(aLevels[(int)i - 1]);
                if (XSharp.RT.Functions.Empty(oChild.ParentID) || !oLevels.ContainsKey((uint)oChild.ParentID))
                    oTopLevel.AppendChild(oChild);
                else
                    ((LevelItem)__Usual.ToObject(oLevels.Get((uint)oChild.ParentID))).AppendChild(oChild);
            }
            return true;
        }

        public abstract __Array SearchAttribs();
        public abstract __Array ImportAttribs();
        public abstract __Array DbRecordColumns(__Array aDontIncludeSyms);
        public abstract __Array DbRecordColumnsVAR(__Array aDontIncludeSyms, __Array aDefaultOnSyms);
        public abstract __Array ExportAttributes();

        /// <summary>
        /// The defaults below return empty strings, false or null, so subclasses override only what
        /// they support; this one also logs an error.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual SearchViewWindowResult GetAdvancedSearch(params __Usual[] _)
        {
            Library_XSharp.Functions.DebugOutput("ERROR. Must be implemented by all sublcasses supporting this");
            return null;
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetItemFuncNo(params __Usual[] _)
        {
            return "";
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetItemId(params __Usual[] _)
        {
            return "";
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetItemParentLevelId(params __Usual[] _)
        {
            return "";
        }
        public virtual bool GetItems(string cQuery)
        {
            return false;
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetItemTextValue(params __Usual[] _)
        {
            return "";
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual global::Library_XSharp.TreeItemDesc GetItemValue(params __Usual[] _)
        {
            return null;
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetLevelId(params __Usual[] _)
        {
            return "";
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual bool GetLevels(params __Usual[] _)
        {
            return false;
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetLevelTextValue(params __Usual[] _)
        {
            return "";
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual global::Library_XSharp.TreeItemDesc GetLevelValue(params __Usual[] _)
        {
            return null;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual string GetParentLevelId(params __Usual[] _)
        {
            return "";
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual bool Has(params __Usual[] _)
        {
            // Needs oCurrentQuery to be open; EndGet closes it.
            return !oCurrentQuery.EOF;
        }
        public virtual void Skip(int nAmmount)
        {
            oCurrentQuery.Skip(nAmmount);
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void EndGet(params __Usual[] _)
        {
            oCurrentQuery.Close();
        }
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void ResetSavedSearches(params __Usual[] _)
        {
            // Only clears the flag; the next SavedSearches read runs the query again.
            lSavedSearchesLoaded = false;
        }

    }
}
