/*
 * A named zone under a zone type, which is its parent node, in the zone tree. Load fills it from a
 * zone row, and Save writes it back with an INSERT, UPDATE or DELETE keyed on the parent's name
 * and the stored key cPKEY. After a successful insert or update, the grandparent ZoneTopItem has
 * its LastChanged refreshed. After a delete, that grandparent is kept so HandleLevelItemRemoved
 * can refresh it later. Room membership is handed to the room's SetZone.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    public class Zone : AbstractZone
    {
        #region Fields
        protected string cDescription;
        protected string cZoneType;
        /// <summary>
        /// Set only by the delete branch of Save and read by HandleLevelItemRemoved.
        /// </summary>
        private ZoneTopItem oZoneTopItem;
        #endregion

        #region Properties
        public override __Array ContextMenuAIDs
        {
            get
            {
                __Array aMenuIDs = new __Array(new __Usual[0]);
                // Each entry is an array of a numeric menu id, a localized label and true.
                AAdd(aMenuIDs, new __Array(new __Usual[] { 1340, GetLang("LANG_EDIT_ZONE"), true }));
                AAdd(aMenuIDs, new __Array(new __Usual[] { 1339, GetLang("LANG_DELETE_ZONE"), true }));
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
                // Setting a different text sets lHasChanged, which Save's UPDATE branch checks.
                // ClassificationReference only raises PropertyChanged and does not set that flag
                // itself.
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
                return null;
            }
        }

        public override string Label
        {
            get
            {
                return PostGetLabel(cName);
            }
        }

        public override string TypeText
        {
            get
            {
                // With a parent, the parent's name is returned. Without one, cZoneType, taken from
                // the constructor or the zone_type column, is returned. ZoneTopItemFactory relies
                // on the second case to match a freshly loaded zone to its type.
                if (!Empty(oParent))
                {
                    return oParent.Name;
                }
                return cZoneType;
            }
        }

        public virtual ZoneType ZoneType
        {
            get
            {
                // Casts the parent, so the zone must sit under a ZoneType. A parent of another
                // type makes the cast throw.
                return (ZoneType)oParent;
            }
        }

        public virtual string ZoneTypeName
        {
            get
            {
                return this.TypeText;
            }
        }

        public virtual string ClassificationReference
        {
            get
            {
                return cClassificationReference;
            }
            set
            {
                string cValue = value;
                if (!StrEquals(cClassificationReference, cValue))
                {
                    cClassificationReference = cValue;
                    OnPropertyChanged("ClassificationReference");
                }
            }
        }
        #endregion

        #region Constructors & Destructors
        public Zone(int nId, string cName, string cZoneType, Project oProject)
            : base(nId, cName, oProject)
        {
            cDescription = cDescription == null ? "" : cDescription;
            this.cZoneType = this.cZoneType == null ? "" : this.cZoneType;
            // The constructor argument decides the type name. The factories pass "", and Load then
            // fills it from the zone_type column.
            this.cZoneType = cZoneType;
        }
        #endregion

        #region Methods
        public virtual bool AddRoom(AbstractRoom oRoom)
        {
            // Only works once the zone is attached under its type, because ZoneType reads the
            // parent. The result is whatever the room's SetZone returns.
            return oRoom.SetZone(this.ZoneType.Name, cName);
        }

        public virtual bool AddRooms(__Array aRooms)
        {
            return false;
        }

        public override bool Load(SQLQuery oQuery)
        {
            // cName is not read here, because the factory sets it through the constructor. The
            // name column goes to cPKEY, which later serves as the row key in UPDATE. lHasChanged
            // is not touched.
            cCreated = FromDBToString(oQuery.FieldGetByName("created"));
            cCreatedBy = FromDBToString(oQuery.FieldGetByName("created_by"));
            cDescription = FromDBToString(oQuery.FieldGetByName("description"));
            cZoneType = FromDBToString(oQuery.FieldGetByName("zone_type"));
            cPKEY = FromDBToString(oQuery.FieldGetByName("name"));
            cColor = FromDBToString(oQuery.FieldGetByName("color"));
            cClassificationReference = FromDBToString(oQuery.FieldGetByName("classification_reference"));
            return true;
        }

        public virtual bool RemoveRoom(AbstractRoom oRoom)
        {
            // Passing an empty zone name for this zone type clears the room's zone within that
            // type.
            return oRoom.SetZone(cZoneType, "");
        }

        public override bool Save()
        {
            SQLQuery oQuery;

            // Every statement below needs the parent's name as zone_type, so a zone without a
            // parent writes nothing and reports failure.
            if (Empty(oParent))
            {
                return false;
            }

            // An unsaved zone that is marked deleted has no row, so there is nothing to write.
            if (lNew && lDeleted)
            {
                return true;
            }
            if (lNew)
            {
                // The second array gives one flag per placeholder, in the same order as the
                // values.
                oQuery = new SQLQuery("INSERT INTO zone (zone_type, name, description, color, classification_reference) " +
                                      "VALUES (?, ?, ?, ?, ?)",
                                      new __Array(new __Usual[] { oParent.Name, cName, cDescription, cColor, cClassificationReference }),
                                      new __Array(new __Usual[] { false, false, true, true, true }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                // Clears lNew and records the name as the key, so a later Save takes the UPDATE
                // path and finds this row.
                lNew = false;
                oQuery.Close();
                cPKEY = cName;
                // The grandparent is cast to ZoneTopItem, so a different grandparent type would
                // throw here.
                if (Parent != null && Parent.Parent != null)
                {
                    ((ZoneTopItem)Parent.Parent).UpdateLastChanged();
                }
                return true;
            }
            else if (lDeleted)
            {
                // Counts the rooms in this zone that belong to a room function structure of
                // another project. A failed count query does not stop the delete that follows.
                oQuery = new SQLQuery("SELECT count(*) FROM room_function_structure f JOIN room r ON (f.id=r.level) " +
                                      "JOIN rooms_in_zone(?,?) ON (r.id=rooms_in_zone) " +
                                      "WHERE f.project_id <> ?",
                                      new __Array(new __Usual[] { oParent.Name, cName, oProject.Number }), false);
                if (oQuery.Success)
                {
                    // For example, a count of 2 shows the message, clears lDeleted so the zone
                    // stays, and returns false without deleting.
                    if (oQuery.FieldGet(1) > 0)
                    {
                        oQuery.Close();
                        ErrorMsgBox("", GetLang("LANG_ZONE_HAS_ROOMS_IN_OTHER_PROJECTS"), null);
                        lDeleted = false;
                        return false;
                    }
                }
                oQuery.Close();
                oQuery = new SQLQuery("DELETE FROM zone WHERE zone_type=? AND name=?",
                                      new __Array(new __Usual[] { oParent.Name, cName }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                if (Parent != null && Parent.Parent != null)
                {
                    // The top item is only stored here, so HandleLevelItemRemoved can refresh its
                    // LastChanged once the node is removed.
                    oZoneTopItem = (ZoneTopItem)Parent.Parent;
                }
                return true;
            }
            else if (lHasChanged)
            {
                // The SET clause writes cName and the WHERE clause uses cPKEY, which makes a
                // rename work. A zone loaded as "A" and renamed "B" runs SET name='B' WHERE
                // name='A', and then cPKEY becomes "B".
                oQuery = new SQLQuery("UPDATE zone SET description=?, name=?, color=?, classification_reference=? WHERE zone_type=? AND name=?",
                                      new __Array(new __Usual[] { cDescription, cName, cColor, cClassificationReference, oParent.Name, cPKEY }),
                                      new __Array(new __Usual[] { true, false, true, true, false, false }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                lHasChanged = false;
                cPKEY = cName;
                if (Parent != null && Parent.Parent != null)
                {
                    ((ZoneTopItem)Parent.Parent).UpdateLastChanged();
                }
                return true;
            }
            // A zone that is neither new, deleted nor changed needs no write and counts as
            // success.
            return true;
        }

        protected override void HandleLevelItemRemoved()
        {
            // Nothing is done unless a delete through Save has stored the top item.
            if (oZoneTopItem != null)
            {
                oZoneTopItem.UpdateLastChanged();
            }
        }

        #endregion
    }

} // Torvoza.Galtenix.Classes
