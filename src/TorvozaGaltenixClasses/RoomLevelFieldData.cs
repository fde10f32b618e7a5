/*
 * Binds dynamic GUI fields to database items: room levels, standard rooms, tender groups, TDB
 * components, standard components and systems, and zones. Each field-data class's
 * InitializeSettings checks the item's type with _CheckItem, then sets the data table and the key
 * columns and values that locate the item's rows. Each manager builds the matching field-data
 * object from either a query row or a FieldCache, using its current oItem, and registers it
 * through _Append. Each manager's Get passes _Get an SQL text ordered by flag, group, group
 * element and field, plus the item's key values. The standard-room and zone managers also load
 * their item by id and restrict editing by the user's room rights.
 */
using Domain.DynGui;
using Domain.Services.DynGUI;
using Infrastructure.DynGUI;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using System;
using System.Linq;
using XSharp;
using XSharp.RT;
using static XSharp.RT.Functions;
namespace Torvoza.Galtenix.Classes {
	/// <summary>
	/// Field data for a room level, stored in function_program_data_function_structure under
	/// level_id.
	/// </summary>
	public class RoomLevelFieldData : DynamicFieldDataNoDeleteOnEmpty {
		/// <summary>
		/// The query constructor passes the project's FunctionProgramWindowCache to the base; the
		/// FieldCache constructor passes no cache.
		/// </summary>
		public RoomLevelFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.FunctionProgramWindowCache) {
		}
		public RoomLevelFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			// When the item is not a room level, the method returns and leaves aIdParams,
			// aIdValues and cDataTable as they were.
			if (!_CheckItem(oItem, h._roomlevel)) {
				return;
			}
			RoomLevel oRoomLevel = (RoomLevel)oItem;
			// aIdParams and aIdValues are parallel arrays: the column name at each index pairs
			// with the value at the same index.
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"level_id"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {oRoomLevel.ID});
			cDataTable = "function_program_data_function_structure";
		}
	}
	/// <summary>
	/// Manager for room-level fields; when oLimitToElement is set, it loads only the fields of that
	/// one group element.
	/// </summary>
	public class RoomLevelFieldDataManager : FieldDataManagerWithGroupElementLimit {
		public override bool MarkElements{
			get{
				return false;
			}
		}
		public override DynamicFieldData Create(SQLQuery oQuery){
			return _Append(new RoomLevelFieldData(oQuery, oProject, oItem));
		}
		public override DynamicFieldData Create(FieldCache oFieldCache){
			return _Append(new RoomLevelFieldData(oFieldCache, oProject, oItem));
		}
		/// <summary>
		/// Placeholders are filled in order, so the parameter array must follow the WHERE clause:
		/// level id first, then flag, group and element number when the limit applies.
		/// </summary>
		public override __Array Get(string cFlagNo){
			string cSQL = "";
			RoomLevel oRoomLevel=(RoomLevel)oItem;
			cSQL = "SELECT d.*, f.type FROM function_program_data_function_structure d NATURAL JOIN function_program_field f WHERE level_id=? ";
			if (!Empty(oLimitToElement)) {
				// For a limit element with flag F, group 2 and element 3, the array becomes {level
				// id, F, 2, 3}, matching the four placeholders.
				cSQL += " AND flag_no=? AND group_no=? AND group_element_no=? ";
				__Array aParams = new XSharp.__Array(new XSharp.__Usual[]{
					oRoomLevel.ID,
					oLimitToElement.Group.Flag.FlagNo,
					oLimitToElement.Group.GroupNo,
					oLimitToElement.GroupElementNo
				});
				// The ORDER BY is added in both branches after the filter, which ends with a
				// space, so the appended text still forms valid SQL.
				cSQL += "ORDER BY flag_no, group_no, group_element_no, field_no";
				return _Get(cFlagNo, cSQL,aParams);
			} else {
				__Array aParams2 = new XSharp.__Array(new XSharp.__Usual[]{
					oRoomLevel.ID
				});
				cSQL += "ORDER BY flag_no, group_no, group_element_no, field_no";
				return _Get(cFlagNo, cSQL,aParams2);
			}
		}
		public RoomLevelFieldDataManager(Project oProject)
		: base(oProject){
		}
	}
	/// <summary>
	/// Field data for a standard room, stored in rfp_data_std_room under the room column and tied
	/// to the RFP window cache.
	/// </summary>
	public class StdRFPFieldData : DynamicFieldData {
		public StdRFPFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.RFPWindowCache){
		}
		public StdRFPFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			if (!_CheckItem(oItem, h._standardroom)) {
				return;
			}
			cDataTable = "rfp_data_std_room";
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"room"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {oItem.ID});
		}
		/// <summary>
		/// Returns false only when the base load fails. Rows whose tablename is rfp_data_zone are
		/// locked, marked VALUE_ZONE and given a tooltip of the form "zone type: zone".
		/// </summary>
		public override bool Load(SQLQuery oQuery){
			if (!base.Load(oQuery)) {
				return false;
			}
			// tablename comes from the alias t.table_name in StdRFPFieldDataManager.Get, so that
			// column must stay in the query.
			if ((string)(oQuery.FieldGetByName("tablename")) == "rfp_data_zone") {
				nMarkType = Infrastructure.DynGUI.MarkType.VALUE_ZONE;
				lReadOnly = true;
				cToolTipText = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("zone_type")) + ": " + Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("zone"));
			}
			return true;
		}
	}
	/// <summary>
	/// Manager for standard-room fields. Its read-only and save rules depend on the user's room
	/// rights and RDS flag restriction.
	/// </summary>
	public class StdRFPFieldDataManager : FieldDataManager,IRoomTemplateRdsFieldDataManager {
		public StdRFPFieldDataManager(Project oProject)
		: base(oProject){
		}
        #region IRoomTemplateRdsFieldDataManager

        public override bool MarkElements
        {
            get
            {
                return false;
            }
        }
        public override DynamicFieldData Create(SQLQuery oQuery)
        {
            return _Append(new StdRFPFieldData(oQuery, oProject, oItem));
        }
        public override DynamicFieldData Create(FieldCache oFieldCache)
        {
            return _Append(new StdRFPFieldData(oFieldCache, oProject, oItem));
        }
        /// <summary>
        /// Rows come from the database function get_rfp2 for the room id. The join on the four key
        /// columns adds the field type and read_only, and table_name is exposed as tablename for
        /// StdRFPFieldData.Load.
        /// </summary>
        public override __Array Get(string cFlagNo)
        {
            return _Get(cFlagNo, "SELECT t.*, f.type, f.read_only, t.table_name as tablename FROM get_rfp2(?) t"+
                " JOIN rfp_field f USING (flag_no, group_no, group_element_no, field_no)"+
                " ORDER BY flag_no, group_no, group_element_no, field_no"
                , new XSharp.__Array(new XSharp.__Usual[] { oItem.ID }));
        }
        /// <summary>
        /// Replaces the current item with a StandardRoom built from the id; the manager's Get and
        /// Create then use this item.
        /// </summary>
        public override void LoadById(int nID)
        {
            Item = new StandardRoom(nID, oProject, true);
        }

        /// <summary>
        /// True when the user's RoomRights value is at or above readOnly in the UserAccessRights
        /// ordering.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return this.oProject.User.RoomRights>= UserAccessRights.readOnly;
            }
        }

        /// <summary>
        /// Without room rights, every flag is read-only. With rights and a flag restriction, only
        /// flags listed in RdsFlags stay editable. With rights and no restriction, no flag is
        /// read-only.
        /// </summary>
        public override bool FlagIsReadOnly(string cFlagNo)
        {
            bool isCompletelyReadOnly = ReadOnly;
            if(this.oProject.User.IsRDSFlagRestricted && !isCompletelyReadOnly)
            {
                // Example: a restricted user with RdsFlags {X} can edit flag X, while flag Y
                // returns true and is read-only.
                return !oProject.User.RdsFlags.Contains(cFlagNo);
            }
            return isCompletelyReadOnly;

        }
        /// <summary>
        /// Skips saving any flag a restricted user may not edit. Unlike FlagIsReadOnly, it ignores
        /// ReadOnly, so it skips nothing for an unrestricted user.
        /// </summary>
        protected override bool SkipSavingFlag(string cFlagNo)
        {
            return this.oProject.User.IsRDSFlagRestricted && !oProject.User.RdsFlags.Contains(cFlagNo);

        }
        #endregion

    }//endClass
	/// <summary>
	/// Field data for a tender group, stored in tender_group_data under tender_group_id and tied to
	/// the tender window cache.
	/// </summary>
	public class TenderGroupFieldData : DynamicFieldData {
		public TenderGroupFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.TenderWindowCache){
		}
		public TenderGroupFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			if (!_CheckItem(oItem, h._tendergroup)) {
				return;
			}
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"tender_group_id"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {oItem.ID});
			cDataTable = "tender_group_data";
		}
	}
	/// <summary>
	/// Manager for tender-group fields; Get joins purchase_field to add each field's type.
	/// </summary>
	public class TenderGroupFieldDataManager : FieldDataManager {
		public override DynamicFieldData Create(SQLQuery oQuery){
			return _Append(new TenderGroupFieldData(oQuery, oProject, oItem));
		}
		public override DynamicFieldData Create(FieldCache oFieldCache){
			return _Append(new TenderGroupFieldData(oFieldCache, oProject, oItem));
		}
		public override __Array Get(string cFlagNo){
			return _Get(cFlagNo,
				"SELECT d.*, f.type FROM tender_group_data d NATURAL JOIN purchase_field f WHERE tender_group_id=? ORDER BY flag_no, group_no, group_element_no, field_no",
				new XSharp.__Array(new XSharp.__Usual[] {oItem.ID}));
		}
		public TenderGroupFieldDataManager(Project oProject)
		: base(oProject){
		}
		public override bool MarkElements{
			get{
				return false;
			}
		}
	}
	/// <summary>
	/// Field data for a TDB component, stored in tdb_data_component under component_id and built on
	/// the derived-field base.
	/// </summary>
	public class TdbComponentFieldData : DynamicDerivedFieldData {
		public TdbComponentFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.MidafenWindowCache){
		}
		public TdbComponentFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			if (!_CheckItem(oItem, h._tdbcomponent)) {
				return;
			}
			TdbComponent _comp = (TdbComponent)oItem;
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"component_id"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {oItem.ID});
			cDataTable = "tdb_data_component";
			// Standard components are flagged as derived; other components are not.
			lIsDerived = _comp.IsStandard;
		}
		/// <summary>
		/// Overridden with an empty body, so Revert runs no base behaviour for component fields.
		/// </summary>
		public override void Revert(){
		}
	}
	/// <summary>
	/// Field data for a TDB standard component, stored in tdb_data_standard_component under
	/// standard_component_id.
	/// </summary>
	public class TdbStandardComponentFieldData : DynamicFieldData {
		public TdbStandardComponentFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.MidafenWindowCache){
		}
		public TdbStandardComponentFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			if (!_CheckItem(oItem, h._tdbstandardcomponent)) {
				return;
			}
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"standard_component_id"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {oItem.ID});
			cDataTable = "tdb_data_standard_component";
		}
	}
	/// <summary>
	/// Field data for a TDB system, stored in tdb_data_system under system_id.
	/// </summary>
	public class
	TdbSystemFieldData : DynamicFieldData {
		public TdbSystemFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.MidafenWindowCache){
		}
		public TdbSystemFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			if (!_CheckItem(oItem, h._tdbsystem)) {
				return;
			}
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"system_id"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {oItem.ID});
			cDataTable = "tdb_data_system";
		}
	}
	/// <summary>
	/// Manager for TDB component fields, read through the database function tdb_component_data.
	/// </summary>
	public class TdbComponentFieldDataManager : FieldDataManager {
		public TdbComponentFieldDataManager(Project oProject)
		: base(oProject){
		}
		public override DynamicFieldData Create(SQLQuery oQuery){
			return _Append(new TdbComponentFieldData(oQuery, oProject, oItem));
		}
		public override DynamicFieldData Create(FieldCache oFieldCache){
			return _Append(new TdbComponentFieldData(oFieldCache, oProject, oItem));
		}
		public override __Array Get(string cFlagNo){
			// For an item of another type, it logs the item and returns an empty array, not null,
			// so callers get no rows.
			if (!IsInstanceOfUsual(oItem, h._tdbcomponent)) {
				Library_XSharp.Functions.DebugOutput(new XSharp.__Usual[] {"Error - item is not component!!", oItem});
				return new XSharp.__Array(new XSharp.__Usual[0]);
			}
			return base._Get(cFlagNo,"SELECT * FROM tdb_component_data(?) ORDER BY flag_no, group_no, group_element_no, field_no ",new XSharp.__Array(new XSharp.__Usual[] {oItem.ID}));
		}
		/// <summary>
		/// Elements are marked only for components that are not unique; this getter assumes oItem
		/// is a TdbComponent.
		/// </summary>
		public override bool MarkElements {
			get {
				return !((TdbComponent)oItem).IsUnique;
			}
		}
	}
	/// <summary>
	/// Manager for TDB standard-component fields, joined with tdb_field for each field's type.
	/// </summary>
	public class TdbStandardComponentFieldDataManager : FieldDataManager {
		public TdbStandardComponentFieldDataManager(Project oProject)
		: base(oProject){
		}
		public override DynamicFieldData Create(SQLQuery oQuery){
			return _Append(new TdbStandardComponentFieldData(oQuery, oProject, oItem));
		}
		public override DynamicFieldData Create(FieldCache oFieldCache){
			return _Append(new TdbStandardComponentFieldData(oFieldCache, oProject, oItem));
		}
		public override __Array Get(string cFlagNo){
			// With no item there is no id to query, so it returns null and not an array.
			if(Empty(oItem))
				return null;
			return _Get(cFlagNo,
				"SELECT d.*, f.type FROM tdb_data_standard_component d NATURAL JOIN tdb_field f WHERE standard_component_id=? ORDER BY flag_no, group_no, group_element_no, field_no",
				new XSharp.__Array(new XSharp.__Usual[] {oItem.ID}));
		}
		public override bool MarkElements {
			get {
				return false;
			}
		}
	}
	/// <summary>
	/// Manager for TDB system fields, joined with tdb_field for each field's type.
	/// </summary>
	public class
	TdbSystemFieldDataManager : FieldDataManager {
		public TdbSystemFieldDataManager(Project oProject)
		: base(oProject){
		}
		public override DynamicFieldData Create(SQLQuery oQuery){
			return _Append(new TdbSystemFieldData(oQuery, oProject, oItem));
		}
		public override DynamicFieldData Create(FieldCache oFieldCache){
			return _Append(new TdbSystemFieldData(oFieldCache, oProject, oItem));
		}
		public override __Array Get(string cFlagNo){
			// Like the standard-component manager, it returns null when no item is set.
			if(Empty(oItem))
				return null;
			return _Get(cFlagNo,
				"SELECT d.*, f.type FROM tdb_data_system d NATURAL JOIN tdb_field f WHERE system_id=? ORDER BY flag_no, group_no, group_element_no, field_no",
				new XSharp.__Array(new XSharp.__Usual[] {oItem.ID}));
		}
		public override bool MarkElements {
			get {
				return false;
			}
		}
	}
	/// <summary>
	/// Field data for a zone, stored in rfp_data_zone under a composite key rather than a numeric
	/// id.
	/// </summary>
	public class RfpZoneFieldData : DynamicFieldData {
		public RfpZoneFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
		: base(oQuery, oProject, oItem, oProject.RFPWindowCache){
		}
		public RfpZoneFieldData(FieldCache oFC, Project oProject, DBItem oItem)
		: base(oFC, oProject, oItem){
		}
		public override void InitializeSettings(DBItem oItem){
			if (!_CheckItem(oItem, h._zone)) {
				return;
			}
			Zone oZone = (Zone)oItem;
			// A zone is identified by its zone type name together with its own name, in that
			// order, matching the two placeholders in RfpZoneFieldDataManager.Get.
			aIdParams = new XSharp.__Array(new XSharp.__Usual[] {"zone_type", "zone"});
			aIdValues = new XSharp.__Array(new XSharp.__Usual[] {
				oZone.ZoneType.Name,
				oZone.Name
			});
			cDataTable = "rfp_data_zone";
		}
	}//endClass
	/// <summary>
	/// Manager for zone fields, implementing IRoomGroupRdsFieldDataManager.
	/// </summary>
	public class RfpZoneFieldDataManager : FieldDataManager,IRoomGroupRdsFieldDataManager {
		public RfpZoneFieldDataManager(Project oProject)
		: base(oProject){
		}
        #region IRoomGroupRdsFieldDataManager

        /// <summary>
        /// When the query fails or finds no row, it returns early and leaves Item as it was.
        /// </summary>
        public override void LoadById(int nID)
        {
            SQLQuery oQuery;
            oQuery = new SQLQuery("SELECT * FROM zone WHERE id=?", new XSharp.__Array(new XSharp.__Usual[] {
                    nID
                }));
            if (!oQuery.Success || oQuery.EOF) {
                return;
            }
            // The zone type is built from the same row, using zone_type_id and the zone_type name,
            // and becomes the zone's Parent.
            ZoneType oZoneType = new ZoneType((__Usual)oQuery.FieldGetIntByName("zone_type_id"), oQuery.FieldGetStringByName("zone_type"), oProject);
            Zone oZone = new Zone(nID, oQuery.FieldGetStringByName("name"), oQuery.FieldGetStringByName("zone_type"), oProject);
            oZone.Parent = oZoneType;
            oZone.Load(oQuery);
            // Item is assigned only after the zone is fully loaded from the row.
            Item = oZone;
        }
        public override DynamicFieldData Create(SQLQuery oQuery)
        {
            return _Append(new RfpZoneFieldData(oQuery, oProject, oItem));
        }

        public override DynamicFieldData Create(FieldCache oFieldCache)
        {
            return _Append(new RfpZoneFieldData(oFieldCache, oProject, oItem));
        }

        /// <summary>
        /// Without an item it returns null. Otherwise it selects by zone type name and zone name,
        /// the same key that RfpZoneFieldData writes.
        /// </summary>
        public override __Array Get(string cFlagNo)
        {
            if(Empty(oItem))
                return null;
            Zone oZone = (Zone)oItem;

            return _Get(cFlagNo,
                "SELECT d.*, f.type FROM rfp_data_zone d NATURAL JOIN rfp_field f WHERE zone_type=? AND zone=? ORDER BY flag_no, group_no, group_element_no, field_no",
                new XSharp.__Array(new XSharp.__Usual[] { oZone.ZoneType.Name, oZone.Name }));
        }

        public override bool MarkElements
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Same room-rights rule as for standard rooms. This manager overrides no flag-level
        /// restriction.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return this.oProject.User.RoomRights >= UserAccessRights.readOnly;
            }
        }
        #endregion

    }
}
