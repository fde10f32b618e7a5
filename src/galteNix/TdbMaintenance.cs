/*
 * Maintenance routines are stored in tdb_maintenance, and link records tie a routine to a system
 * or a component. TdbMaintenance either reads a row handed to it or fetches its own by id. Its
 * setters raise lHasChanged only on a real change, and Save uses the record's state to pick
 * insert, delete or update. Duration is stored as total minutes but edited as separate hours and
 * minutes, with two helpers converting between the forms. Occurrences reads every linked component
 * and system, wraps each in a TdbMaintenanceConnection sorted by item number, and each connection
 * saves itself by inserting or deleting one row in the link table that matches its item's type.
 */
using Torvoza.Galtenix.Classes;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using static Languages.Language;
using Torvoza.Galtenix.Library;
using XSharp.Internal;
using VO;


	/// <summary>
	/// A maintenance routine record with change tracking and its own SQL for loading, saving and
	/// listing the items that use it.
	/// </summary>
	public class TdbMaintenance : DBItem 
	{
		#region Fields

		protected string cMaintenanceDescription;
		protected string cResponsibleStaff;
		protected string cInternalControlType;
		protected string cMaintenanceIntervalAction;
		/// <summary>
		/// Whole-number cost, read and written as an int column.
		/// </summary>
		protected int nCost;
		protected int nMaintenanceInterval;
		/// <summary>
		/// Total duration in minutes. This is the value that is saved; nDurationHours and
		/// nDurationMinutes are derived from it and folded back into it.
		/// </summary>
		protected int nDuration;
		protected int nMaintenanceIntervalHours;
		/// <summary>
		/// Filled only from the tdb_get_maintenance_used database function; it has no setter and
		/// Save never writes it.
		/// </summary>
		protected string cUsedFor;
		/// <summary>
		/// Whole hours of nDuration, kept in step by _UpdateHoursAndMinutes and _UpdateDuration.
		/// </summary>
		protected int nDurationHours;
		protected int nDurationMinutes;
		/// <summary>
		/// Interval kind code: "a", "h" or "c" are the codes that IntervalTypeText and the two
		/// interval text properties recognise.
		/// </summary>
		protected string cIntervalType;

		#endregion

		#region Methods

		#region Constructor

		/// <summary>
		/// Defaults are applied only for a new record. They go through the property setters, so the
		/// record starts with lHasChanged set whenever a default differs from the unset field.
		/// </summary>
		public TdbMaintenance(int nId, Project oProject) : base(nId,  oProject)  
		{
			if (lNew) 
			{
				TdbManager man = (TdbManager)oProject.TdbManager;
				// "c" is the code that IntervalTypeText shows as the calendar label and that makes
				// MaintenanceIntervalText show the interval.
				IntervalType = "c";
				// The initial control type comes from the project's TdbManager setting, so new
				// routines follow the project default.
				InternalControlType = man.DefaultMaintenanceInternalControlOption;
			}
		}
        #endregion
		#region Load & Save

		/// <summary>
		/// With a query supplied, the current row is read and the query is left open for the caller
		/// who owns it. With none, the record fetches its own row by nID and closes that query
		/// itself. Returns false if its own query fails or finds no row.
		/// </summary>
		public override bool Load(SQLQuery oQuery)
		{
			bool lReleaseSQLQuery = false;

			if (Empty(oQuery)) 
			{
				// used_for is computed by a database function from the id, so it arrives with the
				// row rather than from a column.
				oQuery = new SQLQuery("SELECT *, tdb_get_maintenance_used(id) AS used_for FROM tdb_maintenance WHERE id = ?", new __Array(new __Usual[] { nID }), false);
				if ((! oQuery.Success) || oQuery.EOF)
				{
                    oQuery.Close();
					return false;
				}
				// Marks the query as opened here, so only this path closes it at the end.
				lReleaseSQLQuery = true;
			}

			// The record's generic name is held in the maintenance_routine column.
			cName                       = FromDBToString(oQuery.FieldGetByName("maintenance_routine"));
			cMaintenanceDescription     = FromDBToString(oQuery.FieldGetByName("maintenance_description"));
			cResponsibleStaff           = FromDBToString(oQuery.FieldGetByName("responsible_staff"));

			nCost         = FromDBToInt(oQuery.FieldGetByName("cost"));
			nDuration     = FromDBToInt(oQuery.FieldGetByName("duration"));
			cInternalControlType        = FromDBToString(oQuery.FieldGetByName("internal_control_type"));
			cUsedFor      = FromDBToString(oQuery.FieldGetByName("used_for"));
			cIntervalType = FromDBToString(oQuery.FieldGetByName("interval_type"));
			nMaintenanceInterval        = FromDBToInt(oQuery.FieldGetByName("maintenance_interval"));
			cMaintenanceIntervalAction  = FromDBToString(oQuery.FieldGetByName("maintenance_interval_action"));
			nMaintenanceIntervalHours   = FromDBToInt(oQuery.FieldGetByName("maintenance_interval_hours"));
			// Must run after nDuration is read. For example, 135 minutes becomes 2 hours and 15
			// minutes.
			_UpdateHoursAndMinutes() ;
			if (lReleaseSQLQuery)
			{
                oQuery.Close();
			}

			return true;
		}


		[ClipperCallingConvention(new string[] { })] 
		public virtual void ReloadUsedFor(params __Usual[] args) 
		{
			// Cleared first, so a failed query leaves an empty string instead of the old value.
			cUsedFor = "";

            // Refreshes only the used-for text by calling the same database function Load uses,
            // without reloading the rest of the record.
            SQLQuery oQuery = new SQLQuery("SELECT tdb_get_maintenance_used(?) ORDER BY 1", new __Array(new __Usual[] { nID }), false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return;
            }

            cUsedFor = (string) oQuery.FieldGet(1);
            oQuery.Close();
		}

		/// <summary>
		/// Writes the record according to its state, checked in order: new, deleted, then changed.
		/// An unchanged existing record writes nothing and still returns true. Any failed query
		/// closes and returns false, leaving the state flags as they were.
		/// </summary>
		public override bool Save()
		{
			SQLQuery oQuery;

			// The value order matches the INSERT column list after id and the UPDATE SET list. The
			// id is prepended for the insert and appended for the update.
			__Array usParams = new __Array(new __Usual[] { cName,
			cMaintenanceDescription,
			nCost ,
			cIntervalType ,
			nMaintenanceInterval ,
			cMaintenanceIntervalAction ,
			nMaintenanceIntervalHours ,

			nDuration ,
			cResponsibleStaff ,
			cInternalControlType });

			if (lNew) 
			{
				// A new id is taken from the table's sequence before inserting. nID is assigned
				// even if the insert that follows fails.
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "tdb_maintenance_id_seq" }));

				if (! oQuery.Success) 
				{
                    oQuery.Close();
					return false;
				}
				nID = FromDBToInt(oQuery.FieldGet(1)); 

                oQuery.Close();

				oQuery = new SQLQuery("INSERT INTO tdb_maintenance(id, maintenance_routine, maintenance_description, cost, interval_type, maintenance_interval, maintenance_interval_action, maintenance_interval_hours, duration, responsible_staff, internal_control_type) VALUES (?,?,?,?,?,?,?,?,?,?,?)",
				ArrayMerge(new __Array(new __Usual[] { nID }), usParams),
				new __Array(new __Usual[] { false, true , true, true, false, true, true, true, true, true, true }));

				if (!oQuery.Success)
				{
                    oQuery.Close();
					return false;
				}
                oQuery.Close();
				// Cleared only after the insert succeeds, so a failed save is tried again as an
				// insert.
				lNew = false;

			}
			else if (this.IsDeleted)
			{

				oQuery = new SQLQuery("DELETE FROM tdb_maintenance WHERE id = ? ",
				new __Array(new __Usual[] { nID }), false);

				if (! oQuery.Success)
				{
                    oQuery.Close();
					return false;
				}
                oQuery.Close();
			}
			else if (lHasChanged) 
			{

				// Only reached for an existing, undeleted record whose setters have flagged a
				// change.
				oQuery = new SQLQuery("UPDATE tdb_maintenance SET maintenance_routine=?, maintenance_description=?, cost=?, interval_type=?, maintenance_interval=?, maintenance_interval_action=?, maintenance_interval_hours=?, duration=?, responsible_staff=?, internal_control_type=? WHERE id =? ",
				ArrayMerge(usParams, new __Array(new __Usual[] { nID })),
				new __Array(new __Usual[] { true, true , true, false, true, true, true, true, true , true, false }));

				if (!oQuery.Success) 
				{
                    oQuery.Close();
					return false;
				}
				oQuery.Close();
				// Reset after a successful update, so a repeated Save does nothing until another
				// edit.
				lHasChanged = false;
			}
			// Re-derives hours and minutes from the stored total on every successful path,
			// normalising minute values above 59 that were entered through DurationMinutes.
			_UpdateHoursAndMinutes(); 

			return true;
		}

        /// <summary>
        /// Builds a new record with id 0 that shares every editable value except the id and
        /// UsedFor. Values are assigned through the setters, so the copy carries its own change
        /// flags.
        /// </summary>
        [ClipperCallingConvention(new string[] { })] 
		public override DBRecord Copy(params __Usual[] args) 
		{
			return new TdbMaintenance( 0, oProject ) {
			Name = cName,
			MaintenanceDescription = cMaintenanceDescription,
			ResponsibleStaff = cResponsibleStaff,
			Cost = nCost,
			IntervalType = cIntervalType,
			MaintenanceInterval = nMaintenanceInterval,
			MaintenanceIntervalAction = cMaintenanceIntervalAction,
			MaintenanceIntervalHours = nMaintenanceIntervalHours ,
			DurationHours = nDurationHours ,
			DurationMinutes = AsString(nDurationMinutes),
			InternalControlType = cInternalControlType
			};

		}

		#endregion


		#region Access & Assign

		/// <summary>
		/// Setters in this class mark the record changed only when the value actually differs, so
		/// assigning the same value does not force an UPDATE.
		/// </summary>
		public virtual int Cost 
		{
            get
            {
                return nCost; 
            }
            set
            {
                int newValue = value;
                if (newValue != nCost) 
                {
                    nCost = newValue;
                    lHasChanged = true;
                }
            }
        }
        

		/// <summary>
		/// There is no equality check here; _UpdateDuration decides whether the combined total
		/// changed.
		/// </summary>
		public virtual int DurationHours
		{
            get
            {
                return nDurationHours;
            }
            set
            {
                int newValue = value;
                nDurationHours = newValue;
                _UpdateDuration();
            }
        }
        

		/// <summary>
		/// Minutes are exposed as text padded to two digits, so 5 reads as "05". The setter parses
		/// with Val and does not limit the range. Entering "90" with 1 hour gives nDuration 150,
		/// which shows as 2:30 after the next Save.
		/// </summary>
		public virtual string DurationMinutes
		{
            get
            {
                return PadL(AsString(nDurationMinutes), 2, "0");
            }
            set 
            {
                string newValue = value;
                nDurationMinutes = (int) Val(newValue);
                _UpdateDuration(); 
            }
        }
        

		public virtual string DurationText
		{
            get
            {
                // Hours are unpadded and minutes padded, so 2 hours and 5 minutes gives "2:05".
                return AsString(nDurationHours) + ":" + PadL(AsString(nDurationMinutes), 2, "0");
            }
        }
        

		public virtual string InternalControlType
		{
            get
            {
                return cInternalControlType;
            }
            set 
            {
                string newValue = value;
                if (newValue != cInternalControlType)
                {
                    cInternalControlType = newValue;
                    lHasChanged = true;
                }
            }
        }
        

		public virtual string IntervalType
		{
            get
            {
                return cIntervalType;
            }
            set
            {
                string newValue = value;
                if (newValue != cIntervalType) 
                {
                    cIntervalType = newValue;
                    lHasChanged = true;
                }
            }
        }
        

		/// <summary>
		/// Maps the interval code to a localised label. Any other code, including an unset one,
		/// gives an empty string.
		/// </summary>
		public virtual string IntervalTypeText
		{
            get
            {
                if (cIntervalType == "a")
                {
                    return GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE_ACTION");
                }
                if (cIntervalType == "h")
                {
                    return GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE_HOURS");
                }
                if (cIntervalType == "c")
                {
                    return GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE_CALENDER");
                }
                return "";
            }
        }   

		public virtual string MaintenanceDescription
		{
            get
            {
                return cMaintenanceDescription;
            }
            set 
            {
                string newValue = value;
                if (newValue != cMaintenanceDescription) 
                {
                    cMaintenanceDescription = newValue;
                    lHasChanged = true;
                }
            }
        }
        

		public virtual int MaintenanceInterval
		{
            get
            {
                return nMaintenanceInterval;
            }
            set
            {
                int newValue = value;
                if (newValue != nMaintenanceInterval) 
                {
                    nMaintenanceInterval = newValue;
                    lHasChanged = true;
                }
            }
        }
        

		/// <summary>
		/// On a real change, the new value is also passed to the project's TdbManager through
		/// AddMaintenanceInternalActionType before the record is flagged.
		/// </summary>
		public virtual string MaintenanceIntervalAction
		{
            get
            {
                return cMaintenanceIntervalAction;
            }
            set
            {
                string newValue = value;
                if (newValue != cMaintenanceIntervalAction) 
                {
                    cMaintenanceIntervalAction = newValue;
                    ((TdbManager)oProject.TdbManager).AddMaintenanceInternalActionType(newValue);
                    lHasChanged = true;
                }
            }
        }
        

		/// <summary>
		/// A text front for the interval. Writing goes through MaintenanceInterval, so the same
		/// change check applies.
		/// </summary>
		public virtual string MaintenanceIntervalAsText
		{
            get
            {
                return AsString(nMaintenanceInterval);
            }
            set 
            {
                string newValue = value;
                // Val parses the leading number of the text, and the result is truncated to int.
                MaintenanceInterval = (int) Val(newValue);
            }
        }
        

		public virtual int MaintenanceIntervalHours
		{
            get
            {
                return nMaintenanceIntervalHours;
            }
            set 
            {
                int newValue = value;
                if (newValue != nMaintenanceIntervalHours) 
                {
                    nMaintenanceIntervalHours = newValue;
                    lHasChanged = true;
                }
            }
        }
        

		/// <summary>
		/// The hour interval is shown only for the "h" type; any other type shows blank.
		/// </summary>
		public virtual string MaintenanceIntervalHoursText
		{
            get
            {
                if (cIntervalType == "h")
                {
                    return AsString(nMaintenanceIntervalHours);
                }
                else
                {
                    return "";
                }
            }
        }
        

		/// <summary>
		/// The calendar interval is shown only for the "c" type; "h" and "a" show blank.
		/// </summary>
		public virtual string MaintenanceIntervalText
		{
            get
            {
                if (cIntervalType == "c")
                {
                    return AsString(nMaintenanceInterval);
                }
                else
                {
                    return "";
                }
            }
        }
        

		/// <summary>
		/// Queries the database on every read; nothing is cached. Components come first, then
		/// systems. Each row becomes a connection marked as already existing, and the combined
		/// array is sorted by item number.
		/// </summary>
		public override __Array Occurrences
		{
            get
            {
                SQLQuery oSQLQuery; 
                TdbComponent oComponent; 
                TdbSystem oSys; 
                TdbMaintenanceConnection oItemReference;
                __Array result = new __Array(new __Usual[0]); 
                TdbManager oTdbManager = (TdbManager)oProject.TdbManager;
                // Components are selected through tdb_maintenance_component for this project and
                // routine. The joins add the display columns that TdbComponent.Load reads from the
                // same row, such as names, room, contract, editability and document count.
                string cSQLQueryComponents = " SELECT c.*, cl.name AS classification_name, sys.location" +
                ", sup.name AS supplier_name, sup.organization_no AS supplier_org_no" +
                ", m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no" +
                ", r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name" +
                ", r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable" +
                ", contr.no || ' - ' || contr.name as contract_text, " +
                " std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no" +
                ", std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name" +
                ", std.alternative_no AS std_alternative_no, file_count.file_count AS document_count " +
                " FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) " +
                " LEFT JOIN room r ON (r.id=c.room_id)" +
                " LEFT JOIN supplier sup ON sup.supplier_id=c.supplier" +
                " LEFT JOIN supplier m ON m.supplier_id=c.manufacturer" +
                " LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id)" +
                " LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id" +
                " LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier" +
                " LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer" +
                " LEFT JOIN (SELECT component_id as item_id, " +
                "COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM " +
                "(SELECT m.component_id AS component_id, count(fileid) AS files " +
                "FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN " +
                "(SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN " +
                "tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) " +
                "GROUP BY 1) AS std_files USING (component_id)) AS file_count " +
                "ON (file_count.item_id = c.id), tdb_component_classification cl " +
                ", tdb_maintenance_component mai " +
                " WHERE (cl.classification=c.classification) " +
                " AND mai.component_id = c.id AND c.project_id = ? AND mai.maintenance_id = ? " +
                " ORDER BY component_number";
                // Parameter order is project number, then nID, matching the placeholder order. The
                // systems query uses the same order.
                oSQLQuery = new SQLQuery(cSQLQueryComponents, new __Array(new __Usual[] { oProject.Number, nID }), false);
                if (oSQLQuery.Success) 
                {
                    while (! oSQLQuery.EOF) 
                    {
                        // The component gets its id from the row, and the record is then filled
                        // from that same open query.
                        oComponent = new TdbComponent( (int)oSQLQuery.FieldGetByName("id" ), oProject );
                        // Passing the query lets Load read the current row and leave the query
                        // open for this loop to advance. A failure shows an error and stops
                        // reading components, keeping those already collected.
                        if ( ! oComponent.Load(oSQLQuery)) 
                        {
                            new ErrorBox(__Usual._NIL, "ERROR: Unable to load component.").Show();
                            break;
                        }
                        oItemReference = new TdbMaintenanceConnection(new __Usual(oComponent), new __Usual(this), new __Usual(oProject)); 
                        // The link was read from an existing row, so it is marked as not new.
                        oItemReference.IsNew = false;
                        // Editability is taken from the item, whose row carries
                        // can_user_edit_in_tdb_contract.
                        oItemReference.Editable = oComponent.Editable;
                        AAdd(result, new __Usual(oItemReference));
                        oSQLQuery.Skip(1); 
                    }
                }
                // Closed whether or not the query succeeded.
                oSQLQuery.Close();
                
                // Same shape as the component query, but for systems linked through
                // tdb_maintenance_system. File counts come only from the system file map.
                string cSQLQuerySystems = "SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, " +
                    "r.description AS room_description, r.arcitect_no, r.user_room_no, " +
                    "can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, " +
                    "contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, " +
                    "m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, " +
                    "sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count " +
                    " FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) " +
                    " LEFT JOIN room r ON (r.id=t.room_id)" +
                    " LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id)" +
                    " LEFT JOIN supplier sup ON sup.supplier_id=t.supplier" +
                    " LEFT JOIN supplier m ON m.supplier_id=t.manufacturer" +
                    " LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count " +
                    "FROM tdb_system_file_map sys_file" +
                    " GROUP BY 1) AS file_count ON (file_count.item_id = t.id) " +
                    ", tdb_maintenance_system mai" +
                    "  WHERE t.project_id=? " +
                    " AND mai.system_id = t.id AND mai.maintenance_id = ? " +
                    " ORDER BY system_number ";

                oSQLQuery = new SQLQuery(cSQLQuerySystems, new __Array(new __Usual[] { oProject.Number, nID }), false);
                if (oSQLQuery.Success) 
                {
                while (! oSQLQuery.EOF) 
                {
                    // System construction is delegated to the manager, which reads the current
                    // row. An empty result ends the loop silently.
                    oSys = oTdbManager.CreateSystem(oSQLQuery);
                    if (Empty((object)oSys)) 
                    {
                        break;
                    }
                    oItemReference = new TdbMaintenanceConnection(new __Usual(oSys), new __Usual(this), new __Usual(oProject)); 
                    oItemReference.IsNew = false;
                    oItemReference.Editable = oSys.Editable;
                    AAdd(result, new __Usual(oItemReference)); 
                    oSQLQuery.Skip(1);
                }
                }

                oSQLQuery.Close();
                // Components and systems are merged into one array, so they are ordered together
                // by their Number using ItemNumberOrder.
                ASort(result, __Usual._NIL, __Usual._NIL, new __Usual(new ItemNumberOrder())); 
                return result;
            }
        }

		public virtual string ResponsibleStaff
		{
            get
            {
                return cResponsibleStaff;
            }
            set 
            {
                string newValue = value;
                if (newValue != cResponsibleStaff)
                {
                    cResponsibleStaff = newValue;
                    lHasChanged = true;
                }
            }
        }
        
		/// <summary>
		/// Read-only. It is refreshed by Load and ReloadUsedFor.
		/// </summary>
		public virtual string UsedFor
		{
            get
            {
                return cUsedFor;
            }
        }

		#endregion

		#endregion

		#region Private

		/// <summary>
		/// Recombines the parts into total minutes and flags a change only if the total differs.
		/// Setting 1 h 60 min when 2 h 0 min is stored gives 120 both times, so nothing is flagged.
		/// </summary>
		[ClipperCallingConvention(new string[] { })] 
		public virtual void _UpdateDuration(params __Usual[] args) 
		{
			// The local shadows the field; the field is reached through this.nDuration.
			int nDuration = nDurationHours * 60 + nDurationMinutes;
			if (nDuration != this.nDuration) 
			{
				this.nDuration = nDuration;
				lHasChanged = true;
			}
		}

		[ClipperCallingConvention(new string[] { })] 
		public virtual void _UpdateHoursAndMinutes(params __Usual[] args) 
		{
			// Integer division and remainder: 150 gives 2 hours and 30 minutes. lHasChanged is not
			// touched, because this only changes the derived view.
			this.nDurationHours = this.nDuration / 60;
			this.nDurationMinutes = this.nDuration % 60;
		}

		/// <summary>
		/// A two-argument codeblock comparer for ASort. It returns true when the first connection's
		/// item Number is lower than the second's.
		/// </summary>
		private sealed class ItemNumberOrder : Codeblock
		{
			public ItemNumberOrder() : base(2)
			{
			}

			public override __Usual Eval(params __Usual[] args)
			{
				// A missing argument becomes NIL rather than raising an index error.
				__Usual oItemReference1 = args.Length > 0 ? args[0] : __Usual._NIL;
				__Usual oItemReference2 = args.Length > 1 ? args[1] : __Usual._NIL;
				// Item and Number are read by late-bound name, so TdbComponent and TdbSystem items
				// compare without a shared typed member.
				return IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oItemReference1), "Item")), "Number") < IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oItemReference2), "Item")), "Number");
			}
		}

		#endregion
	}

	public partial class TdbMaintenanceConnection : DBRecord 
	{
		#region Fields

		/// <summary>
		/// The routine this link belongs to; its ID is the second key of the link row.
		/// </summary>
		protected TdbMaintenance oMaintenance;
		/// <summary>
		/// The linked system or component; its runtime class decides the link table.
		/// </summary>
		protected DBItem oItem;

		#endregion

		#region Constructor

		// Callers hand the item, the routine and the project in typed or as usuals; a link has no
		// id of its own, so it starts as new.
		public TdbMaintenanceConnection(object uItem, object uMaintenance, object uProject)
			: base(0, (Project)(uProject is __Usual up ? up.ToObject() : uProject))
		{
			// The item and routine are unwrapped from usuals when needed, then cast to their
			// types.
			oItem = (DBItem)(uItem is __Usual ui ? ui.ToObject() : uItem);
			oMaintenance = (TdbMaintenance)(uMaintenance is __Usual um ? um.ToObject() : uMaintenance);
		}

		#endregion

		#region Methods

		#region Load & Save

		/// <summary>
		/// Links cannot be loaded on their own; Occurrences builds them from query rows, so this
		/// always reports failure.
		/// </summary>
		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}

		/// <summary>
		/// Picks the link table from the item's class, then inserts for a new link or deletes for a
		/// deleted one. Any other item type is logged and returns false before anything is written.
		/// </summary>
		public override bool Save() 
		{
			SQLQuery oQuery;
			string cItemTable = "";
			string cItemId = "";

			// The class is matched by its upper-case name, which works through the usual wrapper.
			if (IsInstanceOfUsual(new __Usual(oItem), "TDBSYSTEM")) 
			{
				cItemTable = "tdb_maintenance_system";
				cItemId = "system_id";
			}
			else if (IsInstanceOfUsual(new __Usual(oItem), "TDBCOMPONENT")) 
			{
				cItemTable = "tdb_maintenance_component";
				cItemId = "component_id";
			}
			else 
			{
                Library_XSharp.Functions.DebugOutput("ERROR - empty item or not system or component", new __Usual(oItem));
				return false;
			}
			if (lNew) 
			{
				// Table and column names come only from the two fixed choices above; the ids are
				// bound as parameters.
				oQuery = new SQLQuery("INSERT INTO "+ cItemTable+ " ("+cItemId + ", maintenance_id) VALUES (?,?)", new __Array(new __Usual[] {
				oItem.ID ,
				oMaintenance.ID }), new __Array(new __Usual[] { false, false }));

				if ( ! oQuery.Success) 
				{
                    oQuery.Close();
					return false;
				}
				// Cleared only after a successful insert, so a retry inserts again.
				lNew = false;	
                oQuery.Close();
				return true;

			}
			else if (lDeleted) 
			{
				// Removes just this item-routine pair; other links of the same item or routine
				// remain.
				oQuery = new SQLQuery("DELETE FROM "+ cItemTable+ " WHERE "+cItemId +" = ? AND maintenance_id = ?", new __Array(new __Usual[] {
				oItem.ID ,
				oMaintenance.ID }), new __Array(new __Usual[] { false, false }));

				if ( ! oQuery.Success) 
				{
                    oQuery.Close();
					return false;
				}
                oQuery.Close();
				return true;

			}
			else if (lHasChanged) 
			{
				// A link holds only its two keys, so there is nothing to update. This is logged,
				// and Save still returns true.
				Library_XSharp.Functions.DebugOutput("UPDATE NOT SUPPORTED");

			}

			return true;
		}

		
		#endregion


		#region Access & Assign
        
		/// <summary>
		/// Typed as DBItem; callers and ItemNumberOrder reach type-specific members such as Number
		/// late-bound.
		/// </summary>
		public virtual DBItem Item
		{
            get
            {
                return oItem;
            }
        }
		
		/// <summary>
		/// The owning routine; Save reads its ID as the second key of the link row.
		/// </summary>
		public virtual TdbMaintenance Maintenance
		{
            get
            {
                return oMaintenance;
            }
        }
        
		#endregion


		#endregion
	}
