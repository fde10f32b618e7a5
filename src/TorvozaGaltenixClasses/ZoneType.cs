/*
 * Models the middle level of the zone tree: a zone type stored as one row in zone_type, with zones
 * as its children. Load copies a row into the fields. Save writes the pending insert, delete or
 * update and then stamps the root ZoneTopItem's LastChanged. The factory it hands out creates
 * child Zone items. cPKEY keeps the name last read or written, so an update can find the row after
 * a rename, and RfpElements queries by that same key.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;
using System.Linq;

namespace Torvoza.Galtenix.Classes
{
    public partial class ZoneType : AbstractZone
    {
        /// <summary>A zone type; the name it is loaded with is its key in zone_type.</summary>
        public ZoneType(__Usual nId, __Usual cName, __Usual oProject)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)__Usual.ToObject(oProject))
        {
        	// All three text fields start as empty strings, so their getters never return null
        	// before Load. cPKEY starts as whatever cName holds after the base constructor, so a
        	// type built by the factory is already keyed by its loaded name.
        	cDescription = "";
        	cClassificationType = "";
        	cClassificationUrl = "";
        	cPKEY = this.cName;
        }

        #region Fields
        /// <summary>
        /// Middle level of the tree. A zone type is keyed by name in zone_type, and its zones refer
        /// to it by that name.
        /// </summary>
        protected string cDescription;
        protected string cClassificationType;
        protected string cClassificationUrl;
        #endregion

        #region Properties
        /// <summary>
        /// Ids 1338, 1340 and 1339 are shared with ZoneTopItem and Zone. At this level 1338 is
        /// labelled as adding a zone.
        /// </summary>
        public override __Array ContextMenuAIDs
        {
            get
            {
                __Array aMenuIDs = new __Array(new __Usual[0]);
                AAdd(aMenuIDs, new __Array(new __Usual[] { 1338, GetLang("LANG_ADD_ZONE"), true }));
                AAdd(aMenuIDs, new __Array(new __Usual[] { 1340, GetLang("LANG_EDIT_ZONETYPE"), true }));
                AAdd(aMenuIDs, new __Array(new __Usual[] { 1339, GetLang("LANG_DELETE_ZONETYPE"), true }));
                return aMenuIDs;
            }
        }

        public virtual string Description
        {
            get
            {
                return cDescription;
            }
            set
            {
                string cValue = value;
                // Marking lHasChanged is what makes Save take its update branch. Setting a value
                // that StrEquals deems equal leaves the flag alone.
                if (!StrEquals(cValue, cDescription))
                {
                    lHasChanged = true;
                    cDescription = cValue;
                }
            }
        }

        public override LevelItemFactory Factory
        {
            get
            {
                // Each read builds a new ZoneTypeFactory, whose CreateChild adds a Zone under a
                // ZoneType.
                return new ZoneTypeFactory(oProject);
            }
        }

        public override string Label
        {
            get
            {
                return PostGetLabel(cName);
            }
        }

        public override string ParentStrId
        {
            get
            {
                return "ZoneRootItem";
            }
        }

        public virtual string RfpElements
        {
            get
            {
                string cReturn = "";
                // Runs a query on every read and filters by cPKEY, the stored name, not cName.
                // Each row becomes one line, and the COALESCE parts drop any arrow whose label is
                // NULL. For example, name 'F' with group label 'G' and no element label gives "F
                // -> G".
                SQLQuery oQuery = new SQLQuery("SELECT name||COALESCE(' -> '||group_label,'')||COALESCE(' -> '||group_element_label,'') " +
                                               "FROM rfp_zone_view v " +
                                               "JOIN rfp_flag USING (flag_no) " +
                                               "JOIN rfp_group USING (flag_no, group_no) " +
                                               "JOIN rfp_group_element USING (flag_no, group_no, group_element_no) " +
                                               "WHERE v.type=? " +
                                               "ORDER BY flag_position, pos_row, pos_column, group_element_position",
                                               new __Array(new __Usual[] { cPKEY }), false);
                if (oQuery.Success)
                {
                    while (!oQuery.EOF)
                    {
                        // Every line, the last included, ends in CR LF. With no rows or a failed
                        // query the result is an empty string.
                        cReturn = cReturn + FromDBToString(oQuery.FieldGet(1)) + Chr(13) + Chr(10);
                        oQuery.Skip(1);
                    }
                }
                oQuery.Close();
                return cReturn;
            }
        }

        public override string TypeText
        {
            get
            {
                return GetLang("LANG_ZONE_TYPE");
            }
        }

        public virtual string ClassificationType
        {
            get
            {
                return cClassificationType;
            }
            set
            {
                string cValue = value;
                // Unlike Description, this setter and ClassificationUrl's raise PropertyChanged
                // but leave lHasChanged as it was. A change to these alone is therefore written
                // only when something else marks the type changed.
                if (!StrEquals(cClassificationType, cValue))
                {
                    cClassificationType = cValue;
                    OnPropertyChanged("ClassificationType");
                }
            }
        }

        public virtual string ClassificationUrl
        {
            get
            {
                return cClassificationUrl;
            }
            set
            {
                string cValue = value;
                if (!StrEquals(cClassificationUrl, cValue))
                {
                    cClassificationUrl = cValue;
                    OnPropertyChanged("ClassificationUrl");
                }
            }
        }
        #endregion

        #region Methods
        public override bool Load(SQLQuery oQuery)
        {
            bool lClose = false;
            // With no query given, it reads the row by cName and closes only the query it opened.
            // A query passed in stays open for the caller.
            if (Empty(oQuery))
            {
                // The lookup goes by cName, so it finds the row only while the in-memory name
                // still matches the stored one.
                oQuery = new SQLQuery("SELECT * FROM zone_type WHERE name = ?", new __Array(new __Usual[] { cName }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                lClose = true;
            }
            // A passed-in query must already be on the wanted row. The fields are read from its
            // current position, and the query is not advanced.
            cCreated = FromDBToString(oQuery.FieldGetByName("created"));
            cCreatedBy = FromDBToString(oQuery.FieldGetByName("created_by"));
            // The key is taken from the current name, not from the row.
            cPKEY = cName;
            cDescription = FromDBToString(oQuery.FieldGetByName("description"));
            cClassificationType = FromDBToString(oQuery.FieldGetByName("classification_type"));
            cClassificationUrl = FromDBToString(oQuery.FieldGetByName("classification_url"));
            if (lClose)
            {
                oQuery.Close();
            }
            // A freshly loaded item counts as unmodified and not deleted.
            lDeleted = false;
            lHasChanged = false;
            return true;
        }

        public override bool Save()
        {
            SQLQuery oQuery;
            // Same precedence as in Zone: new, then deleted, then changed; an unsaved type that is
            // marked deleted has no row, so there is nothing to write.
            if (lNew && lDeleted)
            {
                return true;
            }
            if (lNew)
            {
                // The name is inserted together with description and classification.
                oQuery = new SQLQuery("INSERT INTO zone_type (name, description, classification_type, classification_url) VALUES (?, ?, ?, ?)",
                                      new __Array(new __Usual[] { cName, cDescription, cClassificationType, cClassificationUrl }),
                                      new __Array(new __Usual[] { false, true, true, true }));
                // On failure lNew stays true, so a later Save tries the insert again.
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                lNew = false;
                lHasChanged = false;
                cPKEY = cName;
                // The cast assumes the parent is the ZoneTopItem root and throws for any other
                // parent type.
                if (Parent != null)
                {
                    ((ZoneTopItem)Parent).UpdateLastChanged();
                }
                return true;
            }
            else if (lDeleted)
            {
                // The row is matched by the current cName; cPKEY is not used in this branch.
                oQuery = new SQLQuery("DELETE FROM zone_type WHERE name = ?", new __Array(new __Usual[] { cName }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                lHasChanged = false;
                if (Parent != null)
                {
                    ((ZoneTopItem)Parent).UpdateLastChanged();
                }
                return true;
            }
            else if (lHasChanged)
            {
                // WHERE uses the old key, so renaming works. cPKEY then moves to the new name.
                oQuery = new SQLQuery("UPDATE zone_type SET name=?, description=?, classification_type=?, classification_url=? " +
                                      "WHERE name = ?",
                                      new __Array(new __Usual[] { cName, cDescription, cClassificationType, cClassificationUrl, cPKEY }),
                                      new __Array(new __Usual[] { false, true, true, true, false }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                lHasChanged = false;
                cPKEY = cName;
                if (Parent != null)
                {
                    ((ZoneTopItem)Parent).UpdateLastChanged();
                }
            }
            // Reached only after a successful update or when nothing was pending, so true here
            // means either written or no change.
            return true;
        }
        #endregion
    }

} // Torvoza.Galtenix.Classes
