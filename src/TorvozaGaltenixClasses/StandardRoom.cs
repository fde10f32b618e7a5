/*
 * Represents a standard room record from the standard_room table, together with its zones, images,
 * files, change history and equipment occurrences. Load fills the fields from one row, either from
 * its own query or from a query the caller passes in, and Save inserts, deletes or updates that
 * row depending on the lNew, lDeleted and lHasChanged flags. The GetLastChanged methods read the
 * newest entries of several log tables into the shared changed-time and changed-by fields, falling
 * back to the creation values. SetZone keeps the cached aZones list in step with the zone table,
 * and GetArticleOccurrences builds occurrence objects and sorts them by their order string.
 */
#pragma warning disable 105
using System;
using System.Linq;
using XSharp;
using VO;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Classes;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// A room template that stores a description, an optional template type and an equipment list
	/// type id on top of the inherited room fields, and always reports 1 as its RFP,
	/// surface-treatment and equipment type.
	/// </summary>
	public class StandardRoom : AbstractRoom
	{
		/// <summary>
		/// Description text, kept non-null by the constructors so that StrEquals compares two
		/// strings.
		/// </summary>
		protected string cDescription;
		/// <summary>
		/// Template type code, either empty or a code tested case-insensitively by
		/// IsEquipmentTemplate ("E") and IsRdsTemplate ("R").
		/// </summary>
		private string cTemplateType;
		/// <summary>
		/// Equipment list type id, written by Save only for equipment templates on insert but on
		/// every full update.
		/// </summary>
		private int    nEquipmentListTypeId;

		// Properties
		public  string Description {
			get {
				return cDescription;
			}
			set {
				var _tmp = value;

				// The row is marked as changed only when the text really differs, so assigning the
				// same value leaves Save as a no-op.
				if (!StrEquals(cDescription, _tmp))
				{
					lHasChanged = true;
					cDescription = _tmp;
				}
			}
		}

		public  string EquipmentCreated {
			get {
				return cCreated;
			}
		}

		public  string EquipmentCreatedBy {
			get {
				return cCreatedBy;
			}
		}

		public  int EquipmentListTypeId {
			get {
				return nEquipmentListTypeId;
			}
			set {
				var _tmp = value;

				// Only a different id sets lHasChanged, so Save can skip the update when nothing
				// changed.
				if (nEquipmentListTypeId != _tmp)
				{
					nEquipmentListTypeId = _tmp;
					lHasChanged  = true;
				}
			}
		}

		/// <summary>
		/// Reads the room's images every time it is accessed, with no caching, and returns null on
		/// a failed query but an empty array when the room has none.
		/// </summary>
		public sealed override __Array Images {
			get {
				SQLQuery oQuery;
				__Array aImages = new __Array(new __Usual[0]);

				// The LEFT JOIN keeps images whose uploader has no users row, and in that case
				// full_name comes back null. Rows are ordered by position, and images sharing a
				// position are ordered by upload time.
				oQuery = new SQLQuery("SELECT id, time, username, last_name ||', '||first_name as full_name, note, position FROM standard_room_image LEFT JOIN users USING (username) WHERE room_id=? ORDER BY position, time", new __Array(new __Usual[] { nID }), false);

				if (!oQuery.Success)
				{
					oQuery.Close();
					return null;
				}
				while (!oQuery.EOF)
				{
					StandardRoomPicture oImage;
					// The time is turned into display text here, so each picture object holds a
					// formatted string rather than a date value.
					string cTime = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
					oImage = new StandardRoomPicture(oProject, oQuery.FieldGetIntByName("id"), cTime, oQuery.FieldGetStringByName("full_name"),
						oQuery.FieldGetStringByName("note"), oQuery.FieldGetIntByName("position"));
					AAdd(aImages, new __Usual(oImage));
					oQuery.Skip(1);
				}

				oQuery.Close();
				return aImages;
			}
		}

		public bool IsEquipmentTemplate {
			get {
				// The comparison ignores case, so a stored "e" counts as an equipment template
				// just like "E". An empty code is false for both template checks.
				return !Empty(cTemplateType) && string.Compare(cTemplateType, "E", true) == 0;
			}
		}

		public bool IsRdsTemplate {
			get {
				return !Empty(cTemplateType) && string.Compare(cTemplateType, "R", true) == 0;
			}
		}

		public sealed override DBItemPicture NewImageObject {
			get {
				// Builds an unsaved picture with id 0 and empty fields, ready to be filled in by
				// the caller.
				return new StandardRoomPicture(oProject, 0, "", "", "", 0);
			}
		}

		/// <summary>
		/// RFP and surface-treatment creation data are the room's own created fields, and
		/// GetLastChangedRFP and GetLastChangedRoomSurfaceTreatment fall back to them.
		/// </summary>
		public sealed override string RFPCreated {
			get {
				return cCreated;
			}
		}

		public sealed override string RFPCreatedBy {
			get {
				return cCreatedBy;
			}
		}

		public sealed override int RFPType {
			get {
				return 1;
			}
		}

		public sealed override string RoomSurfaceTreatmentCreated {
			get {
				return cCreated;
			}
		}

		public sealed override string RoomSurfaceTreatmentCreatedBy {
			get {
				return cCreatedBy;
			}
		}

		public sealed override int RoomSurfaceTreatmentType {
			get {
				return 1;
			}
		}

		public string TemplateType {
			get {
				return cTemplateType;
			}
			set {
				string cTemp = value;

				// Like the other setters, it flags a change only for a different value.
				if (!StrEquals(cTemp, cTemplateType))
				{
					cTemplateType = cTemp;
					lHasChanged = true;
				}
			}
		}

		public override __Array Occurrences {
			get {
				// Returns the occurrences across all list types, including sub-articles.
				return GetArticleOccurrences(true, null, null);
			}
		}

		// Constructors
		public StandardRoom(int nID, Project oProject) : base(nID, oProject)
		{
			// The ?? keeps any value the base constructor may already have set, and otherwise
			// makes the field an empty string.
			this.cDescription = this.cDescription ?? "";
			this.cTemplateType = this.cTemplateType ?? "";
			if (!Empty(nID))
			{
				// Load runs before the zone and description table names are set below. Load does
				// not read either name.
				this.Load(null);
			}
			cZoneTable = "zone_std_room_map";
			cRoomDescriptionTable = "standard_room_description";
			// Editability depends only on the user's room rights level compared with
			// RoomRights.Read.
			lEditable = this.oProject.User.RoomRights <= RoomRights.Read;
		}

		/// <summary>
		/// A standard room read from the current row of a query over standard_room (the query stays
		/// open for the caller).
		/// </summary>
		public StandardRoom(SQLQuery oQuery, Project oProject) : this(FromDBToInt(oQuery.FieldGetByName("id")), oProject, false)
		{
			// The row is read from the caller's open query. The chained constructor passes false,
			// so it does not run its own Load first.
			this.Load(oQuery);
		}

		public StandardRoom(int nID, Project oProject, bool lLoadAttributes) : base(nID, oProject)
		{
			this.cDescription = this.cDescription ?? "";
			this.cTemplateType = this.cTemplateType ?? "";
			// Unlike the first constructor, loading can be skipped even for a non-zero id, which
			// leaves the fields at their empty defaults.
			if (!Empty(nID) && lLoadAttributes)
			{
				this.Load(null);
			}
			cZoneTable = "zone_std_room_map";
			cRoomDescriptionTable = "standard_room_description";
			lEditable = this.oProject.User.RoomRights <= RoomRights.Read;
		}

		// Methods
		public override int EquipmentTypeFor(Domain.EquipmentListType oListType)
		{
			return 1;
		}

		public override string EquipmentTypeTextFor(Domain.EquipmentListType oListType)
		{
			// The text is the localized standard-room label wrapped in parentheses, whatever list
			// type is passed.
			return "(" + Languages.Language.GetLang("LANG_STANDARD_ROOM") + ")";
		}

		public sealed override void LoadZoneInfo()
		{
			// The flag is set before the query runs. A failed query therefore stays failed for
			// this object and is never retried, and aZones keeps whatever it held before.
			if (!lZonesLoaded)
			{
				lZonesLoaded = true;

				SQLQuery oQuery;
				__Array aZone;
				oQuery = new SQLQuery("SELECT zone,zone_type FROM " + cZoneTable + " WHERE room=?", new __Array(new __Usual[] { nID }));

				if (!oQuery.Success)
				{
					oQuery.Close();
					return;
				}

				aZones = new __Array(new __Usual[0]);

				while (!oQuery.EOF)
				{
					// Each zone entry is a three-element array of zone type, zone name and true.
					// SetZone looks up the type at index 0 and the name at index 1.
					aZone = new __Array(new __Usual[] { FromDBToString(oQuery.FieldGetByName("zone_type")), FromDBToString(oQuery.FieldGetByName("zone")), true });
					AAdd(aZones, aZone);
					oQuery.Skip(1);
				}

				oQuery.Close();
			}
		}

		public override bool CopyEquipment(int nToRoom, Domain.EquipmentListType oListType)
		{
			StandardRoom oToRoom;
			// The target is loaded fresh from the database so that its current occurrences for
			// this list type can be checked.
			oToRoom = new StandardRoom(nToRoom, oProject);
			if (!Empty(oToRoom.GetArticleOccurrences(true, null, oListType)))
			{
				// The warning appears only when the target already has equipment of this list
				// type. Answering no aborts the copy and returns false before the base copy runs.
				if (!YesNoWarningBox(Languages.Language.GetLang("LANG_WARNING"), string.Format(Languages.Language.GetLang("LANG_COPY_TO_NON_EMPTY_STANDARD_ROOM"), oToRoom.RoomFunctionNumber), null))
				{
					return false;
				}
			}
			return base.CopyEquipment(nToRoom, oListType);
		}

		public override bool CopyEquipmentFrom(int nFromRoom, Domain.EquipmentListType oListType)
		{
			// Does the same non-empty check as CopyEquipment, but on this room, because this room
			// is the target here.
			if (!Empty(this.GetArticleOccurrences(true, null, oListType)))
			{
				if (!YesNoWarningBox(Languages.Language.GetLang("LANG_WARNING"), string.Format(Languages.Language.GetLang("LANG_COPY_TO_NON_EMPTY_STANDARD_ROOM"), RoomFunctionNumber), null))
				{
					return false;
				}
			}

			return base.CopyEquipmentFrom(nFromRoom, oListType);
		}

		public override ArticleOccurrence CreateOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType)
		{
			// New occurrences start marked as new and editable, with the project's default
			// priority.
			return new StandardRoomArticleOccurrence(oItem, oOccursIn, oListType, oProject) { IsNew = true, Editable = true, Priority = oProject.GetDefaultPriority() };
		}

		public override __Array GetFiles(params __Usual[] args)
		{
			SQLQuery oQuery;
			FileServiceManager oFileServiceManager = oProject.FileServiceManager;
			__Array aFiles = new __Array(new __Usual[0]);
			StandardRoomFile oNewFile;

			// SELECT * covers the file, mapping and user columns, and StandardRoomFile.Load reads
			// the ones it needs from the current row. Files are sorted by document name.
			oQuery = new SQLQuery("SELECT * FROM standard_room_file JOIN standard_room_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE room_id = ? ORDER BY document_name", new __Array(new __Usual[] { nID }), false);
			if (!oQuery.Success)
			{
				oQuery.Close();
				return null;
			}

			while (!oQuery.EOF)
			{
				// Each file object is filled from the same open query row and is given the
				// project's file service manager before it is added.
				oNewFile = new StandardRoomFile((int)oQuery.FieldGetByName("fileid"), this, oProject);
				oNewFile.Load(oQuery);
				oNewFile.FileServiceManager = oFileServiceManager;
				AAdd(aFiles, new __Usual(oNewFile));
				oQuery.Skip(1);
			}

			oQuery.Close();
			return aFiles;
		}

		// Read the date and user from last changed
		public override void GetLastChanged(params __Usual[] args)
		{
			SQLQuery oQuery;

			// Takes the newest entry from each of four log tables (room, RFP data, article
			// quantities, surface treatment), then keeps the single newest of those. For example,
			// an RFP log entry newer than all the others supplies both the time and the user.
			oQuery = new SQLQuery("SELECT * FROM (SELECT username, time FROM log_standard_room WHERE room=? ORDER BY time DESC LIMIT 1) core UNION ALL (SELECT username, time FROM log_rfp_data_std_room WHERE room=? ORDER BY time DESC LIMIT 1) UNION ALL (SELECT username, time FROM log_article_std_room_quantity WHERE room_id=? ORDER BY time DESC LIMIT 1) UNION ALL (SELECT username, time FROM log_room_surface_treatment_data_std_room WHERE room=? ORDER BY time DESC LIMIT 1) ORDER BY time DESC LIMIT 1", new __Array(new __Usual[] { nID, nID, nID, nID }));
			if (!oQuery.Success)
			{
				oQuery.Close();
				return;
			}

			if (!oQuery.EOF)
			{
				cChanged = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
				cChangedBy = FromDBToString(oQuery.FieldGetByName("username"));
			}
			else
			{
				// With no entries in any of the logs, the last change is reported as the creation.
				cChanged = cCreated;
				cChangedBy = cCreatedBy;
			}

			oQuery.Close();
		}

		public override void GetLastChangedEquipment(Domain.EquipmentListType oListType)
		{
			SQLQuery oQuery;

			// The same room and list type pair is bound four times, once for each scalar subquery:
			// the earliest version row gives the created values and the latest gives the modified
			// values.
			oQuery = new SQLQuery("SELECT (select version_start FROM article_std_room_quantity_version where room_id = ? AND equipment_list_type_id = ? ORDER BY version_start LIMIT 1) AS created, (select username FROM article_std_room_quantity_version where room_id = ? AND equipment_list_type_id = ? ORDER BY version_start LIMIT 1) AS created_by, (select version_start FROM article_std_room_quantity_version where room_id = ? AND equipment_list_type_id = ? ORDER BY version_start DESC LIMIT 1) as modified,(select username FROM article_std_room_quantity_version where room_id = ? AND equipment_list_type_id = ? ORDER BY version_start DESC LIMIT 1) as modified_by",
				new __Array(new __Usual[] { AsString(ID), oListType.Id, AsString(ID), oListType.Id, AsString(ID), oListType.Id, AsString(ID), oListType.Id }));

			if (!oQuery.Success)
			{
				oQuery.Close();
				return;
			}

			// A SELECT made only of scalar subqueries returns one row even when no versions exist,
			// and the fields are then null.
			if (oQuery.RowCount != 0)
			{
				cEquipmentCreated   = FormatDateTimeString(oQuery.FieldGetDateTimeByName("created"));
				cEquipmentCreatedBy = FromDBToString(oQuery.FieldGetByName("created_by"));
				cEquipmentChanged   = FormatDateTimeString(oQuery.FieldGetDateTimeByName("modified"));
				cEquipmentChangedBy = FromDBToString(oQuery.FieldGetByName("modified_by"));
			}

			oQuery.Close();
		}

		public override void GetLastChangedRFP(params __Usual[] args)
		{
			SQLQuery oQuery;

			oQuery = new SQLQuery("SELECT username, time FROM log_rfp_data_std_room WHERE room=? ORDER BY time DESC LIMIT 1", new __Array(new __Usual[] { this.ID }));

			if (!oQuery.Success)
			{
				oQuery.Close();
				return;
			}
			if (oQuery.RowCount > 0)
			{
				cRFPChanged = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
				cRFPChangedBy = FromDBToString(oQuery.FieldGetByName("username"));
			}
			else
			{
				// With no RFP log entries, the RFP creation values are used, and these are the
				// room's own created fields.
				cRFPChanged = RFPCreated;
				cRFPChangedBy = RFPCreatedBy;
			}

			oQuery.Close();

			// The general changed fields are also overwritten with the RFP values, replacing
			// anything GetLastChanged stored.
			cChanged = cRFPChanged;
			cChangedBy = cRFPChangedBy;
		}

		public override void GetLastChangedRoomSurfaceTreatment(params __Usual[] args)
		{
			SQLQuery oQuery;

			// Selects every log row at the latest time for this room. If several rows share that
			// time, only the first one returned is read.
			oQuery = new SQLQuery("SELECT username, time FROM log_room_surface_treatment_data_std_room WHERE time=(SELECT MAX(time) FROM log_room_surface_treatment_data_std_room WHERE room=?) AND room=?",
				new __Array(new __Usual[] { AsString(ID), AsString(ID) }));

			if (!oQuery.Success)
			{
				oQuery.Close();
				return;
			}

			if (oQuery.RowCount > 0)
			{
				cRoomSurfaceTreatmentChanged = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
				cRoomSurfaceTreatmentChangedBy = FromDBToString(oQuery.FieldGetByName("username"));
			}
			else
			{
				cRoomSurfaceTreatmentChanged = RoomSurfaceTreatmentCreated;
				cRoomSurfaceTreatmentChangedBy = RoomSurfaceTreatmentCreatedBy;
			}

			oQuery.Close();
		}

		public override bool Load(SQLQuery oQuery)
		{
			bool lClose = false;

			// With no query given, the method runs and later closes its own. It returns false when
			// no row has this id.
			if (oQuery == null)
			{
				lClose = true;

				oQuery = new SQLQuery("SELECT * FROM standard_room s WHERE s.id=?", new __Array(new __Usual[] { nID }));
				if (!oQuery.Success || oQuery.EOF)
				{
					oQuery.Close();
					return false;
				}
			}

			cName         = FromDBToString(oQuery.FieldGetByName("name"));
			cDescription  = FromDBToString(oQuery.FieldGetByName("description"));
			cCreatedBy    = FromDBToString(oQuery.FieldGetByName("created_by"));
			cCreated      = FormatDateTimeString(oQuery.FieldGetDateTimeByName("created"));
			// The function number is the key that LoadFromFuncNo uses for lookups.
			cRoomFunctionNumber = FromDBToString(oQuery.FieldGetByName("room_func_no"));
			nProgrammedSqm = FromDBToFloat(oQuery.FieldGetByName("programmed_sqm"));
			cTemplateType = FromDBToString(oQuery.FieldGetByName("template_type"));
			cNote = FromDBToString(oQuery.FieldGetByName("room_note"));
			nEquipmentListTypeId = FromDBToInt(oQuery.FieldGetByName("equipment_list_type_id"));

			// A query passed in by the caller is left open and on its current row, for the caller
			// to close.
			if (lClose)
			{
				oQuery.Close();
			}

			return true;
		}

		public virtual bool LoadFromFuncNo(string cFuncNo)
		{
			SQLQuery oQuery;
			bool lRet;

			// Surrounding blanks are trimmed first, so an argument of only spaces is treated as
			// empty and returns false with no query.
			cFuncNo = XSharp.Core.Functions.AllTrim(cFuncNo);
			if (cFuncNo == null || cFuncNo.Length == 0)
			{
				return false;
			}

			oQuery = new SQLQuery("SELECT * FROM standard_room s WHERE room_func_no=?", new __Array(new __Usual[] { cFuncNo }));

			if (!oQuery.Success)
			{
				oQuery.Close();
				return false;
			}

			// Zero matches and duplicate function numbers both fail, and the object is left
			// unchanged.
			if (oQuery.RowCount != 1)
			{
				oQuery.Close();
				return false;
			}

			// The id is taken from the found row before Load, and the flags are reset so the
			// object counts as an existing, unmodified room.
			nID = (int)oQuery.FieldGetByName("id");
			lRet = this.Load(oQuery);
			lHasChanged = false;
			lNew = false;
			oQuery.Close();
			return lRet;
		}

		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager oFileServiceManager;
			oFileServiceManager = oProject.FileServiceManager;

			StandardRoomFile oNewFile;
			// The file gets id 0 and this room as owner. Nothing is written until the file itself
			// is saved.
			oNewFile = new StandardRoomFile(0, this, oProject);
			oNewFile.FileServiceManager = oFileServiceManager;

			return oNewFile;
		}

		public override bool Save()
		{
			SQLQuery oQuery;

			if (lNew)
			{
				// The id comes from the shared room_id_seq sequence before the insert, so the new
				// row's id is known ahead of time.
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "room_id_seq" }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				nID = (int)oQuery.FieldGet(1);
				oQuery.Close();

				// The column set depends on the template type. A plain room stores description and
				// programmed area, an equipment template stores template type and list type id,
				// and any other template stores only the template type.
				if (Empty(cTemplateType))
				{
					oQuery = new SQLQuery("INSERT INTO standard_room (id, name, description, room_func_no, programmed_sqm, room_note) VALUES (?,?,?,?,?,?)",
										new __Array(new __Usual[] { nID, cName, cDescription, cRoomFunctionNumber, nProgrammedSqm, cNote }),
										new __Array(new __Usual[] { false, true, true, true, false, true }));
				}
				else
				{
					if (IsEquipmentTemplate)
					{
						oQuery = new SQLQuery("INSERT INTO standard_room (id, name, template_type, room_func_no, room_note, equipment_list_type_id) VALUES (?,?,?,?,?,?)",
									new __Array(new __Usual[] { nID, cName, cTemplateType, cRoomFunctionNumber, cNote, nEquipmentListTypeId }),
									new __Array(new __Usual[] { false, true, true, true, true, false }));
					}
					else
					{
						oQuery = new SQLQuery("INSERT INTO standard_room (id, name, template_type, room_func_no, room_note) VALUES (?,?,?,?,?)",
								new __Array(new __Usual[] { nID, cName, cTemplateType, cRoomFunctionNumber, cNote }),
								new __Array(new __Usual[] { false, true, true, true, true }));
					}
				}
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				// The room is reloaded from the new row, so that database-filled columns such as
				// created and created_by are read back, and then the change info is refreshed.
				this.Load(null);
				oQuery.Close();
				this.GetLastChanged();
				lNew = false;
				return true;
			}

			// Deletion is checked only after the new case, so an unsaved room that is marked
			// deleted is inserted rather than deleted.
			if (lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM standard_room WHERE id=?", new __Array(new __Usual[] { nID }));
				bool lOk = oQuery.Success;
				oQuery.Close();
				return lOk;
			}

			if (!lHasChanged)
			{
				return true;
			}

			// RFPManager Edit Mode
			if (this.Project.User.RoomRights >= RoomRights.Edit && oProject.User.EquipmentRights >= EquipmentRights.Edit)
			{
				oQuery = new SQLQuery("UPDATE standard_room SET room_note=? WHERE id=?",
									new __Array(new __Usual[] { cNote, nID }), true);
				bool lOk = oQuery.Success;
				oQuery.Close();
				this.GetLastChanged();
				return lOk;
			}

			oQuery = new SQLQuery("UPDATE standard_room SET name=?, description=?, programmed_sqm=?, template_type=?, room_func_no=?, room_note=?, equipment_list_type_id=? WHERE id=?",
								new __Array(new __Usual[] { cName, cDescription, nProgrammedSqm, cTemplateType, cRoomFunctionNumber, cNote, nEquipmentListTypeId, nID }),
								new __Array(new __Usual[] { true, true, false, true, false, true, true, false }));
			if (!oQuery.Success)
			{
				oQuery.Close();
				return false;
			}
			oQuery.Close();
			// The room is reloaded after the update so that the fields match what was stored.
			this.Load(null);
			this.GetLastChanged();
			return true;
		}

		public override bool SetZone(string cType, string cName)
		{
			SQLQuery oQuery;
			uint nNumber;
			bool lOk = false;

			// Ensures aZones is filled before the zone type lookup below.
			this.LoadZoneInfo();

			// AScanExact returns the 1-based position of the first zone whose type matches, or 0
			// when the type is absent, so the indexers below subtract 1.
			nNumber = AScanExact(aZones, new __Usual(new ZoneTypeBlock(cType)));

			// Of the three cases below, at most one runs. Clearing an existing zone deletes it,
			// giving a new type a name inserts it, and giving an existing type a different name
			// updates it. Any other call, such as one that repeats the same name, changes nothing
			// and returns false.
			if (nNumber > 0 && Empty(cName) && !Empty(((IIndexer)aZones[(int)nNumber - 1])[1]))
			{
				// No longer has this zone
				oQuery = new SQLQuery("DELETE FROM " + cZoneTable + " WHERE room=? AND zone_type=?", new __Array(new __Usual[] { nID, cType }));
				if (oQuery.Success)
				{
					// ADel shifts the later entries up and blanks the last element, and ASize then
					// drops that element.
					ADel(aZones, nNumber);
					ASize(aZones, ALen(aZones) - 1);
					lOk = true;
				}
				oQuery.Close();
			}
			else if (nNumber < 1 && !Empty(cName))
			{
				// New zone
				//Test om rum er i fag og gruppe der ikke understøtter den nye zone
				oQuery = new SQLQuery("SELECT count(*)  FROM rfp_zone_view v JOIN rfp_data_std_room d USING (flag_no, group_no, group_element_no) WHERE d.room=? AND v.type=?", new __Array(new __Usual[] { nID, cType }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				// A non-zero count means the room has RFP data under groups tied to this zone
				// type. The user must confirm that this data may be deleted before the zone is
				// added.
				if (oQuery.FieldGet(1) > 0)
				{
					if (!YesNoBox(Languages.Language.GetLang("LANG_WARNING"), Library_XSharp.Functions.StringMerge(Languages.Language.GetLang("LANG_SOLVE_ERROR_212"), cRoomFunctionNumber), oProject.ShellWindow))
					{
						oQuery.Close();
						return false;
					}
					oQuery.Close();
					oQuery = new SQLQuery("DELETE FROM rfp_data_std_room USING rfp_zone_view WHERE rfp_data_std_room.flag_no=rfp_zone_view.flag_no AND rfp_data_std_room.group_no=rfp_zone_view.group_no AND rfp_data_std_room.group_element_no=rfp_zone_view.group_element_no AND rfp_data_std_room.room=? AND rfp_zone_view.type=?", new __Array(new __Usual[] { nID, cType }));
					if (!oQuery.Success)
					{
						oQuery.Close();
						return false;
					}
				}
				oQuery.Close();
				oQuery = new SQLQuery("INSERT INTO " + cZoneTable + " (room, zone_type, zone) VALUES (?,?,?) ",
						new __Array(new __Usual[] { nID, cType, cName }));
				if (oQuery.Success)
				{
					// This cached entry holds only type and name, without the third element that
					// LoadZoneInfo adds.
					AAdd(aZones, new __Array(new __Usual[] { cType, cName }));
					lOk = true;
				}
				oQuery.Close();
			}
			else if (nNumber > 0 && !Empty(cName) && !StrEquals(cName, (string)((IIndexer)aZones[(int)nNumber - 1])[1]))
			{
				// Change
				oQuery = new SQLQuery("UPDATE " + cZoneTable + " SET zone=? WHERE room=? AND zone_type=?", new __Array(new __Usual[] { cName, nID, cType }));
				if (oQuery.Success)
				{
					((IIndexer)aZones[(int)nNumber - 1])[1] = cName;
					lOk = true;
				}
				oQuery.Close();
			}

			return lOk;
		}

		public override string TabWindowUpdatedByOtherUser(params __Usual[] args)
		{
			SQLQuery oQuery;
			string cChangedTime = "";
			string cNewestTime = "";
			string cUser = "";
			// Reads the newest RFP log entry for this room and compares it with the RFPChanged
			// value this object already holds.
			oQuery = new SQLQuery("SELECT username, time FROM log_rfp_data_std_room WHERE room=? ORDER BY time DESC LIMIT 1", new __Array(new __Usual[] { ID }));
			if (!oQuery.Success)
			{
				oQuery.Close();
				return "";
			}

			cChangedTime = "";
			cUser = "";
			if (!oQuery.EOF)
			{
				cChangedTime = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
				cUser = FromDBToString(oQuery.FieldGetByName("username"));
			}

			cNewestTime = RFPChanged;
			oQuery.Close();
			// Both times are formatted strings compared as text. A logged time that sorts after
			// the known one means that user has changed the data since, and the name is returned.
			// Otherwise the result is empty.
			if (__StringCompare(cChangedTime, cNewestTime) > 0)
			{
				return cUser;
			}
			return "";
		}

		public override __Array GetArticleOccurrences(bool lWithSubs, FieldQueryParts oQueryParts, Domain.EquipmentListType oListType)
		{
			SQLQuery oQuery;
			Article oArticle;
			StandardRoomArticleOccurrence oOccur;
			__Array aOccurs;
			bool lEditable = true;
			string cStatus = "";

			string cBuild, cOccurComp, cOccurSelect;
			__Array aParm;

			// The first argument of the article_occurence set function selects whether
			// sub-articles are included ("room") or excluded ("room-no-subarticle").
			if (lWithSubs)
			{
				cOccurComp = "room";
			}
			else
			{
				cOccurComp = "room-no-subarticle";
			}

			// A list type adds a third bound argument. For example, no sub-articles and no list
			// type give article_occurence(?,?) with {"room-no-subarticle", nID}.
			if (oListType == null)
			{
				cOccurSelect = "article_occurence(?,?)";
				aParm = new __Array(new __Usual[] { cOccurComp, nID });
			}
			else
			{
				cOccurSelect = "article_occurence(?,?,?)";
				aParm = new __Array(new __Usual[] { cOccurComp, nID, oListType.Id });
			}

			cBuild = "SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, "
				+ "tendergroup_name(a.tender_id) as tender_level_name, "
				+ "(select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, "
				+ "(SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count , "
				+ "o.quantity_id, o.quantity, o.priority, o.table_name, o.status, o.equipment_list_type_id, o.project_id, "
				+ "o.gross, o.net, o.net_price, o.gross_price, o.no_subarticle,  o.owner, o.to_tender, o.comment, o.existing_quantity, o.responsibility, "
				+ "real_existing_quantity, o.sub_article_parent_id, asrq.category_id AS equipment_list_category_id, o.article_sub_category_id as article_sub_category_id ";
			// Extra select columns from oQueryParts are appended right after the fixed list, whose
			// last item has a trailing space before FROM.
			if (oQueryParts != null)
			{
				cBuild = cBuild + oQueryParts.Select;
			}
			cBuild = cBuild + " FROM " + cOccurSelect + " o JOIN article a USING (article_id)"
				+ " LEFT JOIN article_std_room_quantity asrq ON (asrq.article_id = o.article_id AND asrq.room_id = o.room_id AND asrq.quantity_id = o.quantity_id)"
				+ " LEFT JOIN nkkn_group n ON a.nkkn_group=n.code"
				+ " LEFT JOIN article sub_parent ON (o.sub_article_parent_id = sub_parent.article_id) ";

			if (oQueryParts != null)
			{
				cBuild = cBuild + oQueryParts.Join;
				// The join parameters are merged after the function arguments, which matches their
				// placeholder order in the finished statement.
				aParm = ArrayMerge(aParm, oQueryParts.JoinParams);
			}

			cBuild = cBuild + " ORDER BY COALESCE(sub_parent.article_func_no||o.article_func_no,o.article_func_no), o.priority";

			oQuery = new SQLQuery(cBuild, aParm);

			if (!oQuery.Success)
			{
				oQuery.Close();
				return new __Array(new __Usual[0]);
			}

			aOccurs = new __Array(new __Usual[0]);

			int ni;
			while (!oQuery.EOF)
			{
				lEditable = true;
				cStatus = "";
				// Rights above PPMStandard make every row read-only. Otherwise a responsibility
				// the user may not edit also makes the row read-only and adds a status note.
				if (oProject.User.EquipmentRights > EquipmentRights.PPMStandard)
				{
					// Ingen adgang
					lEditable = false;
				}
				else if (!oProject.User.HasResponsibilityPermission(oQuery.FieldGetStringByName("responsibility"), ResponsibilityPermission.Edit))
				{
					lEditable = false;
					cStatus = AppendTextWithComma(cStatus, Languages.Language.GetLang("LANG_OTHER_RESPONSIBILITY"));
				}
				// Rows that come from sub-article mappings are always read-only and show their
				// stored status.
				if (AsString(oQuery.FieldGetByName("table_name")) == "article_sub_article")
				{
					cStatus = AppendTextWithComma(cStatus, AsString(oQuery.FieldGetByName("status")));
					lEditable = false;
				}

				// For example, no_subarticle 3 adds "3" followed by the localized sub-articles
				// label to the status.
				if (oQuery.FieldGetByName("no_subarticle") > 0)
				{
					cStatus = AppendTextWithComma(cStatus, AsString(oQuery.FieldGetByName("no_subarticle")) + " " + Languages.Language.GetLang("LANG_SUB_ARTICLES"));
				}
				oArticle = new Article((int)oQuery.FieldGetByName("article_id"), oProject, oQuery, true);

				if (oListType != null)
				{
					oOccur = new StandardRoomArticleOccurrence(oArticle, this, oListType, oProject);
				}
				else
				{
					// Without a requested list type, each row's own equipment_list_type_id is
					// looked up through the project's preferences.
					oOccur = new StandardRoomArticleOccurrence(oArticle, this, oProject.RoomPreferencesManager.EquipmentListTypeByID(oQuery.FieldGetIntByName("equipment_list_type_id")), oProject);
				}

				oOccur.Project = oProject;
				oOccur.Quantity = FromDBToInt(oQuery.FieldGetByName("quantity"));
				oOccur.Editable = lEditable;
				oOccur.ID  = FromDBToInt(oQuery.FieldGetByName("quantity_id"));
				oOccur.Priority = XSharp.Core.Functions.Trim(FromDBToString(oQuery.FieldGetByName("priority")));
				oOccur.Comment  = FromDBToString(oQuery.FieldGetByName("comment"));
				oOccur.Owner    = FromDBToString(oQuery.FieldGetByName("owner"));
				// HasChanged is set to false after all the setters above, so the freshly loaded
				// occurrence does not count as modified.
				oOccur.FromStandardRoom = false;
				oOccur.SubArticle = oQuery.FieldGetIntByName("sub_article_parent_id") > 0;
				oOccur.EquipmentListCategoryId = FromDBToInt(oQuery.FieldGetByName("equipment_list_category_id"));
				oOccur.HasChanged = false;
				oOccur.ToTender = FromDBToLogic(oQuery.FieldGetByName("to_tender"));
				if (oOccur.ToTender)
				{
					cStatus = AppendTextWithComma(cStatus, Languages.Language.GetLang("LANG_IN_PURCHASE"));
				}

				// Add special info
				if (oQueryParts != null)
				{
					// SelectAs and FieldCaches are read in parallel, and the n-th alias's value is
					// stored under the n-th field cache.
					for (ni = 1; ni <= (int)ALen(oQueryParts.SelectAs); ni++)
					{
						oOccur.AddDynData((Domain.DynGui.FieldCache)__Usual.ToObject(oQueryParts.FieldCaches[ni - 1]), oQuery.FieldGetByName((string)oQueryParts.SelectAs[ni - 1]));
					}
				}

				oOccur.Status = cStatus;
				AAdd(aOccurs, new __Usual(oOccur));
				oQuery.Skip(1);
			}

			oQuery.Close();

			int nCount;
			nCount = (int)ALen(aOccurs);
			// Order strings are computed only after every occurrence exists, because
			// GetSubOrderString receives the whole array and may depend on other entries, such as
			// a sub-article's parent.
			for (ni = 1; ni <= nCount; ni++)
			{
				StandardRoomArticleOccurrence oOccurrence = (StandardRoomArticleOccurrence)__Usual.ToObject(aOccurs[ni - 1]);
				oOccurrence.OrderString = oOccurrence.GetSubOrderString(string.Empty, aOccurs);
			}

			// The final order comes from the order strings, which replaces the SQL ORDER BY.
			aOccurs = ASort(aOccurs, __Usual._NIL, __Usual._NIL, new __Usual(new OrderStringBlock()));
			return aOccurs;
		}

		/// <summary>
		/// A one-argument search block that matches a zone entry whose type at index 0 equals the
		/// given type, using the runtime's inexact comparison.
		/// </summary>
		private sealed class ZoneTypeBlock : Codeblock
		{
			private readonly string cType;

			public ZoneTypeBlock(string cType) : base(1)
			{
				this.cType = cType;
			}

			public override __Usual Eval(params __Usual[] args)
			{
				return __Usual.__InexactEquals(((IIndexer)args[0])[0], cType);
			}
		}

		/// <summary>
		/// A two-argument sort block that puts occurrences in ascending order of their OrderString.
		/// </summary>
		private sealed class OrderStringBlock : Codeblock
		{
			public OrderStringBlock() : base(2)
			{
			}

			public override __Usual Eval(params __Usual[] args)
			{
				StandardRoomArticleOccurrence oFirst = (StandardRoomArticleOccurrence)__Usual.ToObject(args[0]);
				StandardRoomArticleOccurrence oSecond = (StandardRoomArticleOccurrence)__Usual.ToObject(args[1]);
				return __StringCompare(oFirst.OrderString, oSecond.OrderString) < 0;
			}
		}
	}
}
