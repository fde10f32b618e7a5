/*
 * Builds the ordered list of attribute descriptors for standard rooms, used for search, columns,
 * export and import. Fixed fields come first. Then come one entry per configured description,
 * joined on standard_room_description; zone entries when RoomRights is below 4; change, changed-by
 * and count columns per equipment list type when EquipmentRights is below 4; and two
 * dependent-room counts. Description and zone entries carry custom import attributes, while the
 * computed columns have import turned off.
 */
using Library_XSharp;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class StandardRoomAttributeBuilder : AttributeBuilder
	{
		/// <summary>
		/// "r" is the alias the generated joins and subqueries use for the standard room row, as in
		/// "r.id".
		/// </summary>
		internal override string SearchPrefix { get { return "r"; } }
		internal override string ColumnPrefix { get { return "r"; } }
		internal override string ExportPrefix
		{
			get
			{
				return cExportPrefix;
			}
			set
			{
				string cValue;
				cValue = value;
				cExportPrefix = cValue;
			}
		}

		/// <summary>
		/// Default export prefix; the ExportPrefix setter replaces it.
		/// </summary>
		private string cExportPrefix = "standard_room";

		public StandardRoomAttributeBuilder(Project oProject)
			: base(oProject)
		{
		}

		internal override __Array _BuildAttribs()
		{
			__Array aAttributes;
			uint nLen, i;
			string cName, cQuery, cRows;
			__Symbol symAssign;
			string cSearchAttribute, cColumnAttribute, cAttribute;
			AllAttribInfo _oAttrib;
			AllAttribInfoBasic _oBasicAttrib;

			aAttributes = new __Array();

			//Attribute: SEPARATOR
			AAdd(aAttributes, new AllAttribInfoSearchSeparator());

			//Attribute: CODE
			AAdd(aAttributes, _oBasicAttrib = new AllAttribInfoBasic(
				Languages.Language.GetLang("LANG_CODE"), 1, h._roomfunctionnumber, 12, "CP", "XX.room_func_no", "room_func_no", 3
				));
			// Among the fixed fields added here, only the code entry has import switched on
			// explicitly.
			_oBasicAttrib.CanImportAttribute = true;

			//Attribute: NAME
			AAdd(aAttributes, _oBasicAttrib = new AllAttribInfoBasic(
				Languages.Language.GetLang("LANG_STANDARDROOMNAME"), 3, h._name, 14, "C", "XX.name", "room_name", 3
				));

			//'Attribute: DESCRIPTION
			AAdd(aAttributes,
				new AllAttribInfoBasic(
					Languages.Language.GetLang("LANG_DESCRIPTION"), 4, h._description, 10, "C", "XX.description", "", 3
				));

			__Array aValues = oProject.RoomPreferencesManager.StandardRoomDescriptionAttributeNames;

			nLen = ALen(aValues);

			for (i = 1; i <= nLen; i++)
			{
				// Each entry holds a GroupElementCache at index 0 and an id at index 1. For id 7
				// the alias is YYrd7, the search expression is "COALESCE(YYrd7.value, '')", and
				// the join's ? is bound from the parameter array holding cName.
				__Array aDescription = (__Array)aValues[(int)i - 1];
				Domain.DynGui.GroupElementCache oPrefItem = (Domain.DynGui.GroupElementCache)__Usual.ToObject(aDescription[0]);
				cName = oPrefItem.Label;
				bool lReadOnly = oPrefItem.Fields[0].ReadOnly;

				symAssign = String2Symbol("RoomDesc" + cName);
				cSearchAttribute = "COALESCE(YYrd" + AsString(aDescription[1]) + ".value, '')";
				cColumnAttribute = "YYrd" + AsString(aDescription[1]);
				cAttribute = "standard_room_description YYrd" + AsString(aDescription[1]) + " ON (YYrd" + AsString(aDescription[1]) + ".room = r.id AND YYrd" + AsString(aDescription[1]) + ".name=?)";

				AAdd(aAttributes, _oAttrib = new AllAttribInfo(
					cName, 2, 4, symAssign, 3,
					default(__Symbol), __Usual._NIL, 10, "C", cSearchAttribute, cColumnAttribute,
					cAttribute, true, new __Array(new __Usual[] { cName }), null, 2
				));
				// The label serves as both attribute name and description type, so import reads
				// and writes the description keyed by that label.
				_oAttrib.CustomImportAttribute = new RoomDescriptionImportAttribute(cName, cName, oProject);

				// A read-only first field in the preference item makes the description column
				// non-importable.
				_oAttrib.CanImportAttribute = !lReadOnly;
			}

			AAdd(aAttributes, new AllAttribInfoBasic(
				Languages.Language.GetLang("LANG_STANDARDROM_AREA"), 3, h._programmedsqm, 8, "N", "XX.programmed_sqm", "", 3
				));

			AAdd(aAttributes,
				new AllAttribInfoBasic(
				Languages.Language.GetLang("LANG_NOTE"), 4, h._note, 15, "C", "XX.room_note", "", 3
				));

			if ((int)oProject.User.RoomRights < 4) //USER_RIGHT_READONLY
			{
				LevelItem oNode = oProject.RoomPreferencesManager.GetZoneTopItem(true);

				nLen = ALen(oNode.Children);

				// The separator is added only when at least one zone type exists, so no empty
				// group appears.
				if (nLen != 0)
				{
					AAdd(aAttributes, new AllAttribInfoSearchSeparator());
				}
				for (i = 1; i <= nLen; i++)
				{
					LevelItem oNodeItem = (LevelItem)__Usual.ToObject(oNode.Children[(int)i - 1]);

					cName = oNodeItem.Name + ": " + Languages.Language.GetLang("LANG_NAME");
					symAssign = String2Symbol("Zone" + cName);
					// Aliases use the loop index: the second zone type gives YYzone2, and the join
					// parameter is that type's Name.
					cSearchAttribute = "YYzone" + AsString(i) + ".zone";
					cColumnAttribute = "YYzone" + AsString(i);
					cAttribute = "zone_std_room_map YYzone" + AsString(i) + " ON (YYzone" + AsString(i) + ".room=r.id and YYzone" + AsString(i) + ".zone_type=?)";

					// aValues is rebuilt per zone type from the children's NAME values. The same
					// array becomes the search value options and the import validation list.
					aValues = new __Array();
					uint nZCLen = ALen(oNodeItem.Children);

					for (uint j = 1; j <= nZCLen; j++)
					{
						AAdd(aValues, IVarGet(__Usual.ToObject(oNodeItem.Children[(int)j - 1]), "NAME"));
					}

					AAdd(aAttributes, _oAttrib = new AllAttribInfo(cName,
						2, 4, symAssign, 3,
						default(__Symbol), __Usual._NIL, 10, "S", cSearchAttribute, cColumnAttribute, cAttribute, true, new __Array(new __Usual[] { oNodeItem.Name }), aValues, 2
						));

					_oAttrib.CustomImportAttribute = new StandardRoomZoneImportAttribute(cName, oProject, aValues);
				}
			}

			AAdd(aAttributes, new AllAttribInfoSearchSeparator());

			//Attribute: CHANGED
			if ((int)oProject.User.EquipmentRights < 4) //<>USER_RIGHT_EQUIPMENT_READONLY
			{
				foreach (Domain.EquipmentListType equipViewInfo in oProject.RoomPreferencesManager.EquipmentListTypes)
				{
					cName = equipViewInfo.Name + ": " + Languages.Language.GetLang("LANG_CHANGED");
					symAssign = String2Symbol("EQUIPMENT_LIST_TYPE_MODIFIED" + AsString(equipViewInfo.Id));
					// Ordering by version_start descending with LIMIT 1 takes the latest version
					// for this room and list type. cRows gives the subquery an alias for sorting.
					cQuery = "(SELECT version_start FROM article_std_room_quantity_version where room_id=r.id and equipment_list_type_id=" + AsString(equipViewInfo.Id) + " ORDER BY version_start DESC LIMIT 1)";
					cRows = "YYequipment_type_modified_" + AsString(equipViewInfo.Id); //alias to use in case of ordering

					AAdd(aAttributes, _oAttrib = new AllAttribInfo(
						cName, 3, 4, symAssign, 3,
						default(__Symbol), __Usual._NIL, 12, "DT", cQuery, cRows, "", true, null, null, 3
					));
					_oAttrib.CanImportAttribute = false;

					cName = equipViewInfo.Name + ": " + Languages.Language.GetLang("LANG_CHANGED_BY");
					symAssign = String2Symbol("EQUIPMENT_LIST_TYPE_MODIFIED_BY" + AsString(equipViewInfo.Id));
					cQuery = "(SELECT username FROM article_std_room_quantity_version where room_id=r.id and equipment_list_type_id=" + AsString(equipViewInfo.Id) + " ORDER BY version_start DESC LIMIT 1)";
					cRows = "YYequipment_type_modified_by_" + AsString(equipViewInfo.Id); //alias to use in case of ordering

					AAdd(aAttributes, _oAttrib = new AllAttribInfo(
						cName, 3, 4, symAssign, 3,
						default(__Symbol), __Usual._NIL, 12, "C", cQuery, cRows, "", true, null, null, 3
					));
					_oAttrib.CanImportAttribute = false;

					symAssign = String2Symbol("EquipmentDependentRoomCount" + AsString(equipViewInfo.Id));
					cName = equipViewInfo.Name + ": " + Languages.Language.GetLang("LANG_COUNT_EQUIPMENT_DEPENDENT_ROOMS");
					// Counts room_equipment_type rows that link this standard room to this
					// equipment list type.
					cQuery = "(SELECT count(*) FROM room_equipment_type WHERE standard_room_id=r.id AND equipment_list_type_id = " + AsString(equipViewInfo.Id) + ")";
					cRows = "YYequipment_type_count_" + AsString(equipViewInfo.Id); //alias to use in case of ordering

					AAdd(aAttributes, _oAttrib = new AllAttribInfo(
						cName, 2, 4, symAssign, 3,
						default(__Symbol), __Usual._NIL, 12, "C", cQuery, cRows, "", true, null, null, 2
					));
					_oAttrib.CanImportAttribute = false;
				}
			}

			// Counts rooms whose rfp_standard_room points at this standard room; like the next
			// count, it has no join and cannot be imported.
			cQuery = "(SELECT count(id) FROM room WHERE rfp_standard_room=r.id)";
			AAdd(aAttributes, _oAttrib = new AllAttribInfo(
				Languages.Language.GetLang("LANG_COUNT_RFP_DEPENDENT_ROOMS"), 2, 4, h._rfpdependentroomcount, 3,
				default(__Symbol), __Usual._NIL, 12, "I", cQuery, "rfp_dependent_room_count", "", false, null, null, 2
			));
			_oAttrib.CanImportAttribute = false;

			cQuery = "(SELECT count(id) FROM room WHERE room_surface_treatment_standard_room=r.id)";
			AAdd(aAttributes, _oAttrib = new AllAttribInfo(
				Languages.Language.GetLang("LANG_COUNT_ROOM_TREATMENT_DEPENDENT_ROOMS"), 2, 4, h._roomsurfacetreatmentdependentroomcount, 3,
				default(__Symbol), __Usual._NIL, 12, "I", cQuery, "room_surface_treatment_dependent_room_count", "", false, null, null, 2
			));
			_oAttrib.CanImportAttribute = false;

			return aAttributes;
		}
	}

	public class StandardRoomZoneImportAttribute : AbstractRoomZoneImportAttribute
	{
		public StandardRoomZoneImportAttribute(string cName, Project oProject, __Array aZoneOptions)
			: base(cName, oProject, aZoneOptions)
		{
		}

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			bool lResult;
			string cValue = "";
			StandardRoom oRoom = (StandardRoom)oItem;

			cValue = FromExcelToString(uValue);

			lResult = true;

			if (AScan(aZoneOptions, cValue) == 0 && !Empty(cValue))
			{
				oLogger.LogErrCol(this, StringMergeArray(Languages.Language.GetLang("LANG_IS_NOT_VALID_OPTION"),
						new __Array(new __Usual[] { "'" + cValue + "'",
						_OptionsAsString(aZoneOptions) })));

				return true; //only a warning
			}

			if (IsInstanceOf(oItem, (string)h._importstandardroom))
			{
				((ImportStandardRoom)oItem).SetZone(cName, cValue);
			}
			else if (!StrEquals(oRoom.GetZone(cName), cValue))
			{
				lResult = oRoom.SetZone(cName, cValue);

				if (lResult)
				{
					oLogger.CurrentRowAffected = true;
				}
			}

			return lResult;
		}
	}
}
