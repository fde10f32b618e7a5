/*
 * Builds the list of room attributes that search, export and import work from, and caches it. Each
 * entry is an AllAttribInfo carrying a localized label, a symbol ID, a type code, an SQL select
 * expression, a column alias and, where needed, a join clause with its bound parameters and import
 * settings. The list starts with fixed room columns and then adds per-project entries from
 * RoomPreferencesManager: descriptions, named areas, measurement types, equipment list types and
 * zones. Function-structure levels are read from the database by BuildFunctionLevelAttributes,
 * which also fills the public join, where and column properties. Some groups are added only when a
 * user right is below RS_EDIT, and the first complete result is reused on later calls.
 */
using System;
using System.Linq;
using XSharp;
using Torvoza.Galtenix.Library;
using XSharp.RDD.Enums;
using XSharp.RT;
using Languages;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class RoomAttributeBuilder : AttributeBuilder
    {
        #region Private Variables
        /// <summary>
        /// Export prefix returned by ExportPrefix; the constructor sets it to "room" and the
        /// property setter can replace it.
        /// </summary>
        private string cExportPrefix;
        /// <summary>
        /// FROM fragment chaining every function-structure level as sr1, sr2 and so on. It is
        /// rebuilt by BuildFunctionLevelAttributes and stays "" until that runs with a successful
        /// query.
        /// </summary>
        private string cRoomFunctionQueryJoinPart;
        /// <summary>
        /// OR-chained conditions matching r.level against the id of each structure level. Like the
        /// join part, it starts as "" and is filled by BuildFunctionLevelAttributes.
        /// </summary>
        private string cRoomFunctionQueryWherePart;
        /// <summary>
        /// Column aliases per level in pairs, number then name (sr1no, sr1name, sr2no, ...). It is
        /// null until BuildFunctionLevelAttributes has run successfully.
        /// </summary>
        private __Array aRoomFunctionQueryColumnNames;
        /// <summary>
        /// One ExportAttribute per structure level that exposes the level id under the alias srNid.
        /// It is null until the level query has succeeded.
        /// </summary>
        private __Array aRoomFunctionQueryInternalExportAttributes;
        /// <summary>
        /// Qualified id columns per level ("sr1.id", "sr2.id", ...), in level order. It is null
        /// until the level query has succeeded.
        /// </summary>
        private __Array aRoomFunctionIDColumns;
        /// <summary>
        /// The finished attribute list. It is set only at the very end of _BuildAttribs, so a build
        /// that throws partway leaves nothing cached.
        /// </summary>
        private __Array aCachedAttribs;
        #endregion
        #region Properties
        /// <summary>
        /// Fixed to "r", the same alias that the hand-written join clauses below use for the room
        /// row (r.id, r.level).
        /// </summary>
        internal override string SearchPrefix
        {
            get
            {
                return "r";
            }
        }
        internal override string ColumnPrefix
        {
            get
            {
                return "r";
            }
        }
        /// <summary>
        /// Unlike the two fixed prefixes, this one can be changed after construction; the getter
        /// returns whatever was set last.
        /// </summary>
        internal override string ExportPrefix
        {
            get
            {
                return cExportPrefix;
            }
            set
            {
                string cValue = value;
                cExportPrefix = cValue;
                return;
            }
        }
        /// <summary>
        /// Gibt Spaltennamen in denen die IDs der Zimmerfunktionsebenen in der Hierarchie stehen
        /// </summary>
        public __Array RoomFunctionIDColumns
        {
            get
            {
                return aRoomFunctionIDColumns;
            }
        }
        /// <summary>
        /// Gibt die Spaltennamen zurück in denen die Ebegen der Zimmerarten als Text standen
        /// </summary>
        public __Array RoomFunctionQueryColumnNames
        {
            get
            {
                return aRoomFunctionQueryColumnNames;
            }
        }
        /// <summary>
        /// Gibt den zusätzlichen Abfrageteil zurück der benötigt wird, wenn die Zimmerfunktionsstrukturinformationen mit aufgenommen werden sollen
        /// </summary>
        public string RoomFunctionQueryJoinPart
        {
            get
            {
                return cRoomFunctionQueryJoinPart;
            }
        }
        /// <summary>
        /// Wo Bedingungen in der Abfrage
        /// </summary>
        public string RoomFunctionQueryWherePart
        {
            get
            {
                return cRoomFunctionQueryWherePart;
            }
        }
        public __Array RoomFunctionQueryInternalExportAttributes
        {
            get
            {
                return aRoomFunctionQueryInternalExportAttributes;
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The two query-part strings start as "" because the fields are still null at this point.
        /// The three arrays stay null until the first attribute build reaches
        /// BuildFunctionLevelAttributes.
        /// </summary>
        public RoomAttributeBuilder(Project oProject) : base(oProject)
        {
            this.cExportPrefix = "room";
            this.cRoomFunctionQueryJoinPart = this.cRoomFunctionQueryJoinPart ?? "";
            this.cRoomFunctionQueryWherePart = this.cRoomFunctionQueryWherePart ?? "";
        }
        #endregion
        /// <summary>
        /// Returns the cached list once it exists, so preference changes or a different user made
        /// later are not reflected. On a first build it appends entries in a fixed order, and that
        /// order is the order in which attributes are listed.
        /// </summary>
        internal override __Array _BuildAttribs()
        {
            // A finished list always contains at least the leading separator, so it is never
            // Empty; any completed build is therefore reused from then on.
            if (!Empty(aCachedAttribs)) { return aCachedAttribs; }
            __Array aReturn;
            AllAttribInfo oAttribInfo;
            __Array aTemp;
            __Array aZoneNames;
            AllAttribInfo oAllAttribInfoTemp;
            int nCounter;
            uint nMax;
            string cText, cColumnName, cTempExpr, cSearchQuery, cQueryTemp;
            __Symbol symAttribID;
            bool lCanImportAttribute;
            int i;
            string cColumn;
            cText = "";
            cColumnName = "";
            cTempExpr = "";
            cSearchQuery = "";
            cQueryTemp = "";
            aReturn = new __Array();
            //------------------------------------
            // Zeile für die Suche
            //------------------------------------
            AAdd(aReturn, new AllAttribInfoSearchSeparator());
            // Room function number with alias room_func_no. It is excluded from import.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_ROOM_FUNC_NO"), 1, h._roomfunctionnumber, 12, "CP", "XX.room_func_no", "room_func_no", 3);
            AAdd(aReturn, oAttribInfo);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aReturn, new AllAttribInfoBasic(Language.GetLang("LANG_ACTUAL_ROOMNUMBER") + ":", 3, h._arcitectnumber, 10, "C", "XX.arcitect_no", "", 3));
            // Derived full name: the name, followed by ", " and the description only when the
            // description has text. For example, "Lab" and "North" give "Lab, North", while "Lab"
            // with an empty description stays "Lab". Because it is computed, it cannot be
            // imported.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_NAME") + ":", 3, h._fullname, 18, "C", "XX.name || case when length(XX.description) > 0 then ', ' || XX.description else '' end", "full_room_name", 3);
            AAdd(aReturn, oAttribInfo);
            oAttribInfo.CanImportAttribute = false;
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_ROOMNAME"), 4, h._name, 14, "C", "XX.name", "room_name", 3);
            AAdd(aReturn, oAttribInfo);
            AAdd(aReturn, new AllAttribInfoBasic(Language.GetLang("LANG_ROOM_DESCRIPTION"), 4, h._description, 10, "C", "XX.description", "", 3));
            // Baue alle festen Attribute für die Zimmerfunktionsebenen
            BuildFunctionLevelAttributes(aReturn);
            // Zimmer-Beschreibung
            aTemp = this.oProject.RoomPreferencesManager.RoomDescriptionAttributeNames;
            // Each row of RoomDescriptionAttributeNames is read as [0] name, [1]
            // alternative-search flag and [2] an integer index that makes the join alias unique.
            nMax = ALen(aTemp);
            for (nCounter = 1; nCounter <= nMax; nCounter = nCounter + 1)
            {
                cText = (string)aTemp[nCounter - 1, 0];
                // A row flagged for alternative search is still listed but gets CanImportAttribute
                // = false; the others import through RoomDescriptionImportAttribute.
                var lAlternativSearch = (bool)aTemp[nCounter - 1, 1];
                i = (int)aTemp[nCounter - 1, 2];
                symAttribID = String2Symbol(("RoomDesc" + cText));
                cQueryTemp = ("COALESCE(YYrd" + AsString(i) + ".value, '')");
                cColumn = ("YYrd" + AsString(i));
                // For index 5 and name "Color", this gives the alias YYrd5 and the join
                // "room_description YYrd5 ON (YYrd5.room = r.id AND YYrd5.name=?)". The ? is bound
                // by the one-element parameter array holding the name, so the symbol becomes
                // RoomDescColor and a missing value reads as ''.
                cSearchQuery = "room_description YYrd" + AsString(i) + " ON (YYrd" + AsString(i) + ".room = r.id AND YYrd" + AsString(i) + ".name=?)";
                AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 3, default(__Symbol), default(__Usual), 10, "C", cQueryTemp, cColumn, cSearchQuery, true, new __Array(new __Usual[] { cText }), null, 2) { CustomImportAttribute = new RoomDescriptionImportAttribute(cText, cText, this.oProject), CanImportAttribute = !lAlternativSearch });
            }
            AAdd(aReturn, new AllAttribInfoBasic(Language.GetLang("LANG_USERROOMNO"), 4, h._userroomnumber, 12, "C", "XX.user_room_no", "", 3));
            AAdd(aReturn, new AllAttribInfoBasic(Language.GetLang("LANG_DRAWING_NO"), 4, h._drawingnumber, 12, "C", "XX.drawing_no", "", 3));
            AAdd(aReturn, new AllAttribInfoBasic(Language.GetLang("LANG_DRAWING_NAME"), 4, h._drawingname, 12, "C", "XX.drawing_name", "", 3));
            //-----------------------------------------
            // Programmierte Fläche (brutto)
            //-----------------------------------------
            cText = Language.GetLang("LANG_PROG_GROSS_AREA");
            symAttribID = h._programmedgrosssqm;
            // A NULL or zero gross/net factor counts as 1. For example, 20 programmed sqm with
            // factor 1.25 gives 25; with no matching structure row, or a factor of 0, it stays 20.
            // The factor comes from the room's level row, joined as YYf_gross.
            cQueryTemp = "(XX.programmed_sqm * CASE WHEN COALESCE(YYf_gross.gross_net_factor, 0) = 0 THEN 1 ELSE YYf_gross.gross_net_factor END)";
            cColumn = "programmed_gross_sqm";
            cSearchQuery = "room_function_structure as YYf_gross ON YYf_gross.id = XX.level ";
            AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 0, default(__Symbol), default(__Usual), 10, "N", cQueryTemp, cColumn, cSearchQuery, true, null, null, 2)
            {
                CanImportAttribute = false,
                ExportAsExtraAttribute = true
            });
            //---------------------------------
            // Standardflächen 
            //---------------------------------
            aTemp = this.oProject.RoomPreferencesManager.RoomSqmAttributeNames;
            // Each row of RoomSqmAttributeNames is read as [0] an id used in the aliases and [1]
            // the area name, used in the label, the symbol and the ? parameter.
            nMax = ALen(aTemp);
            // (Abfrage)
            oAllAttribInfoTemp = new AllAttribInfoBasic(Language.GetLang("LANG_PROG_SQM_LONG"), 3, h._programmedsqm, 8, "N", "XX.programmed_sqm", "", 3);
            // When named areas exist, they take over import, so the plain programmed-area column
            // becomes read-only. When there are none, that column itself imports through
            // RoomAreaImportAttribute.
            if (nMax > 0)
            {
                oAllAttribInfoTemp.CanImportAttribute = false;
            }
            else
            {
                oAllAttribInfoTemp.CustomImportAttribute = new RoomAreaImportAttribute(Language.GetLang("LANG_PROG_SQM_LONG"), h._programmedsqm, this.oProject);
            }
            AAdd(aReturn, oAllAttribInfoTemp);
            for (nCounter = 1; nCounter <= nMax; nCounter = nCounter + 1)
            {
                cText = Language.GetLang("LANG_PROG_SQM") + " " + (string)aTemp[nCounter - 1, 1];
                symAttribID = String2Symbol(("PROG_SQM_" + (string)aTemp[nCounter - 1, 1]));
                cQueryTemp = ("YYsqm" + AsString(aTemp[nCounter - 1, 0]) + ".sqm");
                cColumn = ("YYp_sqm" + AsString(aTemp[nCounter - 1, 0]));
                // For id 3 and name "Lab", this gives the alias YYsqm3, the column YYp_sqm3 and
                // the symbol PROG_SQM_Lab, with the name bound to the ? in the join on room_sqm.
                // Each named area imports through RoomCustomAreaImportAttribute.
                cSearchQuery = "room_sqm YYsqm" + AsString(aTemp[nCounter - 1, 0]) + " ON (YYsqm" + AsString(aTemp[nCounter - 1, 0]) + ".room = r.id AND YYsqm" + AsString(aTemp[nCounter - 1, 0]) + ".name=?)";
                AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 3, default(__Symbol), default(__Usual), 8, "N", cQueryTemp, cColumn, cSearchQuery, true, new __Array(new __Usual[] { aTemp[nCounter - 1, 1] }), null, 2) { CustomImportAttribute = new RoomCustomAreaImportAttribute(cText, (string)aTemp[nCounter - 1, 1], this.oProject) });
            }
            oAllAttribInfoTemp = new AllAttribInfoBasic(Language.GetLang("LANG_ACTUAL_SQM"), 3, h._actualsqm, 8, "N", "XX.actual_sqm", "", 3);
            oAllAttribInfoTemp.CustomImportAttribute = new RoomAreaImportAttribute(Language.GetLang("LANG_ACTUAL_SQM"), h._actualsqm, this.oProject);
            AAdd(aReturn, oAllAttribInfoTemp);
            //---------------------------------
            // Differenzanfzeigen
            //---------------------------------
            cText = Language.GetLang("LANG_DIFF_PROG_ACTUAL");
            symAttribID = String2Symbol(("DIFF_PROG_ACTUAL"));
            // No join clause is needed here, because the expression only reads the room's own area
            // columns. For example, actual 25 and programmed 20 give 5.
            cQueryTemp = "(actual_sqm - programmed_sqm)";
            cColumn = "diff_prog_actual";
            AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 3, default(__Symbol), default(__Usual), 8, "N", cQueryTemp, cColumn, "", false, null, null, 2) { CanImportAttribute = false });
            cText = (Language.GetLang("LANG_DIFF_PROG_ACTUAL") + " %");
            symAttribID = String2Symbol(("DIFF_PROG_ACTUAL_PST"));
            // If either area is zero the result is 0, which also avoids dividing by a zero
            // programmed area. For example, actual 25 and programmed 20 give (25/20 - 1) * 100 =
            // 25.
            cQueryTemp = "(CASE WHEN programmed_sqm = 0 OR actual_sqm = 0 THEN 0 ELSE ((actual_sqm / programmed_sqm) -1) * 100 END)";
            cColumn = "diff_prog_actual_pst";
            AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 3, default(__Symbol), default(__Usual), 8, "N", cQueryTemp, cColumn, "", false, null, null, 2) { CanImportAttribute = false });
            oAllAttribInfoTemp = new AllAttribInfoBasic(Language.GetLang("LANG_TREATMENT_HEIGHT"), 4, h._treatmentheight, 8, "N", "XX.treatment_height", "", 3);
            oAllAttribInfoTemp.CustomImportAttribute = new RoomAreaImportAttribute(Language.GetLang("LANG_TREATMENT_HEIGHT"), h._treatmentheight, this.oProject);
            AAdd(aReturn, oAllAttribInfoTemp);
            oAllAttribInfoTemp = new AllAttribInfoBasic(Language.GetLang("LANG_CIRCUMFERENCE"), 4, h._treatmentcircumference, 8, "N", "XX.treatment_circumference", "", 3);
            oAllAttribInfoTemp.CustomImportAttribute = new RoomAreaImportAttribute(Language.GetLang("LANG_CIRCUMFERENCE"), h._treatmentcircumference, this.oProject);
            AAdd(aReturn, oAllAttribInfoTemp);
            //---------------------------------
            // Messungen der Zimmer/ Achsmaße
            //---------------------------------
            aTemp = this.oProject.RoomPreferencesManager.RoomMeasurementTypes;
            // Each row of RoomMeasurementTypes is read as [0] label, [1] type id and [2] a flag
            // that is negated into CanImportAttribute. The type id is bound to the ? of the join.
            nMax = ALen(aTemp);
            for (nCounter = 1; nCounter <= nMax; nCounter = nCounter + 1)
            {
                cText = (string)aTemp[nCounter - 1, 0];
                symAttribID = String2Symbol(("MEASHUREMENT_" + AsString(aTemp[nCounter - 1, 1])));
                lCanImportAttribute = (bool)aTemp[nCounter - 1, 2];
                // The join alias is numbered by loop position (YYmeasurement1, 2, ...), while the
                // column alias and the symbol use the type id. A missing measurement reads as 0.
                cQueryTemp = ("COALESCE(YYmeasurement" + AsString(nCounter) + ".value, 0)");
                cColumn = ("YYmeasurement" + AsString(aTemp[nCounter - 1, 1]));
                cSearchQuery = "room_measurement YYmeasurement" + AsString(nCounter) + " ON (YYmeasurement" + AsString(nCounter) + ".room_id = r.id AND YYmeasurement" + AsString(nCounter) + ".type=?)";
                AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 3, default(__Symbol), default(__Usual), 8, "N", cQueryTemp, cColumn, cSearchQuery, true, new __Array(new __Usual[] { aTemp[nCounter - 1, 1] }), null, 2) { CustomImportAttribute = new RoomMeasurementImportAttribute(aTemp[nCounter - 1, 0], aTemp[nCounter - 1, 1], this.oProject), CanImportAttribute = !lCanImportAttribute });
            }
            //------------------------
            // Notizen
            //------------------------
            AAdd(aReturn, new AllAttribInfoBasic(Language.GetLang("LANG_NOTE"), 4, h._note, 15, "C", "XX.room_note", "", 3));
            //-----------------------------------
            // Spezialsuche für Zimmer
            //-----------------------------------
            AAdd(aReturn, new AllAttribInfoSearchSeparator());
            // Five status pairs of label and code "0" to "4". They are passed as the list of
            // selectable values for the RFP, equipment and surface-treatment status attributes
            // below.
            aTemp = new __Array(new __Usual[] {
                new __Array(new __Usual[] { Language.GetLang("LANG_STATUS_NOT_CREATED"), "0" }),
                new __Array(new __Usual[] { Language.GetLang("LANG_STATUS_UNIQUE"), "1" }),
                new __Array(new __Usual[] { Language.GetLang("LANG_STANDARD"), "2" }),
                new __Array(new __Usual[] { Language.GetLang("LANG_DERIVED"), "3" }),
                new __Array(new __Usual[] { Language.GetLang("LANG_COPIED"), "4" }) });
            // RFP-Status anzeigen und pb vorhanden Gebäudearten
            if ((int)this.oProject.User.RoomRights < (int)XRight.RS_EDIT)
            {
                // The long status text comes from the database function room_rfp_type. Searching
                // selects on the raw XX.rfp_type code, so the codes in aTemp can be matched
                // directly.
                oAttribInfo = new AllAttribInfo(Language.GetLang("LANG_RFP_STATUS"), 2, 3, h._rfptypetext, 0, default(__Symbol), default(__Usual), 12, "SO", "room_rfp_type(XX.id)", "", "", false, null, aTemp, 3)
                {
                    cSpesialSelectForSearchSelect = "XX.rfp_type",
                    CanImportAttribute = false
                };
                AAdd(aReturn, oAttribInfo);
                // Short status as an SQL CASE: codes '1' and '4' both show the "unique" label, and
                // any code outside 0 to 4 yields NULL because there is no ELSE. Each label goes
                // through EscapeSqlText because it is placed inside a quoted SQL literal.
                AAdd(aReturn, new AllAttribInfo(Language.GetLang("LANG_RFP_STATUS_SHORT"), 2, 4, h._rfptypetextshort, 0, default(__Symbol), default(__Usual), 12, "SO", "CASE WHEN XX.rfp_type = '0' THEN '" + EscapeSqlText(Language.GetLang("LANG_STATUS_NOT_CREATED")) + "' WHEN XX.rfp_type = '1' OR XX.rfp_type = '4' THEN '" + EscapeSqlText(Language.GetLang("LANG_STATUS_UNIQUE")) + "' WHEN XX.rfp_type = '2' THEN '" + EscapeSqlText(Language.GetLang("LANG_STATUS_FROM_STANDARD")) + "' WHEN XX.rfp_type='3' THEN '" + EscapeSqlText(Language.GetLang("LANG_DERIVED")) + "' END", "rfp_type_short", "", false, null, aTemp, 3)
                {
                    cSpesialSelectForSearchSelect = "XX.rfp_type",
                    CanImportAttribute = false
                });
            }
            // Ausstattung
            if ((int)this.oProject.User.EquipmentRights < (int)XRight.RS_EDIT)
            {
                // Each equipment list type adds five read-only attributes: status, created,
                // created by, modified and modified by. Each one is keyed by the type's Id.
                foreach (var oItem in this.oProject.RoomPreferencesManager.EquipmentListTypes)
                {
                    // In den meisten Fällen für Standardausstattung nich extra nachbilden!!
                    cSearchQuery = "";
                    // Only the first list type keeps an unsuffixed status symbol,
                    // EQUIPMENTTYPETEXT. Later ones get their Id appended, for example
                    // EQUIPMENTTYPETEXT7. Here cSearchQuery serves only as that suffix, not as a
                    // join.
                    if (oItem == this.oProject.RoomPreferencesManager.EquipmentListTypes[0])
                    {
                        cSearchQuery = "";
                    }
                    else
                    {
                        cSearchQuery = AsString(oItem.Id);
                    }
                    // Status
                    cText = (oItem.Name + ": " + Language.GetLang("LANG_STATUS"));
                    symAttribID = String2Symbol("EQUIPMENTTYPETEXT" + cSearchQuery);
                    cQueryTemp = ("room_equipment_type(r.id," + AsString(oItem.Id) + ")");
                    cColumn = ("YYequipment_type_" + AsString(oItem.Id));
                    oAttribInfo = new AllAttribInfo(cText, 3, 3, symAttribID, 3, default(__Symbol), default(__Usual), 12, "SO", cQueryTemp, cColumn, "", true, null, aTemp, 3)
                    {
                        cSpesialSelectForSearchSelect = ("COALESCE((SELECT type FROM room_equipment_type WHERE room_id = r.id AND equipment_list_type_id = " + AsString(oItem.Id) + "), 0)::text"),
                        CanImportAttribute = false
                    };
                    AAdd(aReturn, oAttribInfo);
                    // Anlegedatum
                    cText = (oItem.Name + ": " + Language.GetLang("LANG_CREATED"));
                    symAttribID = String2Symbol("EQUIPMENT_LIST_TYPE_CREATED" + AsString(oItem.Id));
                    cQueryTemp = ("(SELECT created FROM room_equipment_type where room_id=r.id and equipment_list_type_id=" + AsString(oItem.Id) + " LIMIT 1)");
                    cColumn = ("YYequipment_type_created_" + AsString(oItem.Id));
                    AAdd(aReturn, new AllAttribInfo(cText, 3, 4, symAttribID, 3, default(__Symbol), default(__Usual), 12, "DT", cQueryTemp, cColumn, "", true, null, null, 3) { CanImportAttribute = false });
                    // Angelegt von
                    cText = (oItem.Name + ": " + Language.GetLang("LANG_CREATED_BY"));
                    symAttribID = String2Symbol("EQUIPMENT_LIST_TYPE_CREATED_BY" + AsString(oItem.Id));
                    cQueryTemp = ("(SELECT created_by FROM room_equipment_type where room_id=r.id and equipment_list_type_id=" + AsString(oItem.Id) + " LIMIT 1)");
                    cColumn = ("YYequipment_type_created_by_" + AsString(oItem.Id));
                    AAdd(aReturn, new AllAttribInfo(cText, 3, 4, symAttribID, 3, default(__Symbol), default(__Usual), 12, "C", cQueryTemp, cColumn, "", true, null, null, 3) { CanImportAttribute = false });
                    // Geändert
                    cText = (oItem.Name + ": " + Language.GetLang("LANG_CHANGED"));
                    symAttribID = String2Symbol("EQUIPMENT_LIST_TYPE_MODIFIED" + AsString(oItem.Id));
                    // Takes the newest version_start in article_room_quantity_version for this
                    // room and list type, and falls back to the created time when there is none.
                    // The result is NULL when the room has no room_equipment_type row for the
                    // type.
                    cQueryTemp = "(SELECT COALESCE(modified, created) FROM (SELECT created, (select version_start FROM article_room_quantity_version where room_id=r.id AND equipment_list_type_id=" + AsString(oItem.Id) + " ORDER BY version_start DESC LIMIT 1) as modified FROM room_equipment_type where room_id=r.id and equipment_list_type_id=" + AsString(oItem.Id) + " LIMIT 1) as foo1)";
                    cColumn = ("YYequipment_type_modified_" + AsString(oItem.Id));
                    AAdd(aReturn, new AllAttribInfo(cText, 3, 4, symAttribID, 3, default(__Symbol), default(__Usual), 12, "DT", cQueryTemp, cColumn, "", true, null, null, 3) { CanImportAttribute = false });
                    // Geändert von
                    cText = (oItem.Name + ": " + Language.GetLang("LANG_CHANGED_BY"));
                    symAttribID = String2Symbol("EQUIPMENT_LIST_TYPE_MODIFIED_BY" + AsString(oItem.Id));
                    // Same fallback as the modified time, but with usernames: the user of the
                    // newest version row if there is one, otherwise created_by.
                    cQueryTemp = "(SELECT COALESCE(modified_by, created_by) FROM (SELECT created_by, (select username FROM article_room_quantity_version where room_id=r.id AND equipment_list_type_id=" + AsString(oItem.Id) + " ORDER BY version_start DESC LIMIT 1) as modified_by FROM room_equipment_type where room_id=r.id and equipment_list_type_id=" + AsString(oItem.Id) + " LIMIT 1) as foo2)";
                    cColumn = ("YYequipment_type_modified_by_" + AsString(oItem.Id));
                    AAdd(aReturn, new AllAttribInfo(cText, 3, 4, symAttribID, 3, default(__Symbol), default(__Usual), 12, "C", cQueryTemp, cColumn, "", true, null, null, 3) { CanImportAttribute = false });
                }
            }
            // Raumbeschichtungsstatus (RST = RoomSurceTreatment)
            if ((int)this.oProject.User.RoomSurfaceTreatmentRights < (int)XRight.RS_EDIT)
            {
                // Built like the RFP status but on room_surface_treatment_type, reusing the same
                // five status codes as selectable values.
                oAttribInfo = new AllAttribInfo(Language.GetLang("LANG_ROOM_SURFACE_TREATMENT_STATUS"), 5, 3, h._roomsurfacetreatmenttypetext, 0, default(__Symbol), default(__Usual), 12, "SO", "room_surface_treatment_type(XX.id)", "", "", false, null, aTemp, 3)
                {
                    cSpesialSelectForSearchSelect = "XX.room_surface_treatment_type",
                    CanImportAttribute = false
                };
                AAdd(aReturn, oAttribInfo);
                // Same CASE shape as the short RFP status: '1' and '4' share a label, and unknown
                // codes give NULL.
                AAdd(aReturn, new AllAttribInfo(Language.GetLang("LANG_ROOM_SURFACE_TREATMENT_STATUS_SHORT"), 2, 4, h._roomsurfacetreatmenttypetextshort, 0, default(__Symbol), default(__Usual), 12, "SO", "CASE WHEN XX.room_surface_treatment_type = '0' THEN '" + EscapeSqlText(Language.GetLang("LANG_STATUS_NOT_CREATED")) + "' WHEN XX.room_surface_treatment_type = '1' OR XX.room_surface_treatment_type = '4' THEN '" + EscapeSqlText(Language.GetLang("LANG_STATUS_UNIQUE")) + "' WHEN XX.room_surface_treatment_type = '2' THEN '" + EscapeSqlText(Language.GetLang("LANG_STATUS_FROM_STANDARD")) + "' WHEN XX.room_surface_treatment_type='3' THEN '" + EscapeSqlText(Language.GetLang("LANG_DERIVED")) + "' END", "rst_type_short", "", false, null, aTemp, 3)
                {
                    cSpesialSelectForSearchSelect = "XX.room_surface_treatment_type",
                    CanImportAttribute = false
                });
            }
            // Zimmervzonen, Suche und Export liefert immer Zonenname oder aber wenn kein Zimmer auf zone_room_map zu finden ist,
            // dann wird über den Standardzimmer der Name der Zone gepunglt und geliefert
            if ((int)this.oProject.User.RoomRights < (int)XRight.RS_EDIT)
            {
                LevelItem oLevelItem, oLevelItemChildren;
                uint nLevelMax;
                int nLevel1;
                // The children of the zone top item are zone types; each type's own children are
                // the zone names, which become the allowed search values.
                oLevelItemChildren = this.oProject.RoomPreferencesManager.GetZoneTopItem(true);
                nMax = ALen(oLevelItemChildren.Children);
                // The separator appears only when at least one zone type exists, so with no zone
                // types no empty group is added.
                if (nMax > 0)
                {
                    AAdd(aReturn, new AllAttribInfoSearchSeparator());
                }
                cColumnName = "";
                for (nCounter = 1; nCounter <= nMax; nCounter = nCounter + 1)
                {
                    oLevelItem = (LevelItem)__Usual.ToObject(oLevelItemChildren.Children[nCounter - 1]);
                    cText = oLevelItem.Name;
                    // Suche und Export nach Zone
                    cColumnName = (cText + ": " + Language.GetLang("LANG_NAME"));
                    symAttribID = String2Symbol("Zone" + cText);
                    // Wir müssen zwei Exportstringt bilden
                    cQueryTemp = ("COALESCE(YYzoneR" + AsString(oLevelItem.ID) + ".zone, YYzoneS" + AsString(oLevelItem.ID) + ".zone,'')");
                    cColumn = "YYzone" + AsString(oLevelItem.ID);
                    // Contains two ? markers, the standard-room map first and the room map second.
                    // The parameter array below passes the zone type name twice in that order.
                    cSearchQuery = "zone_std_room_map YYzoneS" + AsString(oLevelItem.ID) + "  ON (YYzoneS" + AsString(oLevelItem.ID) + ".room=XX.rfp_standard_room and YYzoneS" + AsString(oLevelItem.ID) + ".zone_type=?) " + "LEFT JOIN zone_room_map YYzoneR" + AsString(oLevelItem.ID) + " ON (YYzoneR" + AsString(oLevelItem.ID) + ".room = XX.id and YYzoneR" + AsString(oLevelItem.ID) + ".zone_type=?)";
                    // Für die Suche müssen wir eine Childarray der möglichen Suchwerte bilden
                    aZoneNames = new __Array();
                    nLevelMax = ALen(oLevelItem.Children);
                    for (nLevel1 = 1; nLevel1 <= nLevelMax; nLevel1 = nLevel1 + 1)
                    {
                        // Reads the NAME of each child zone, so the search list holds zone names
                        // and not IDs.
                        AAdd(aZoneNames, IVarGet(__Usual.ToObject(oLevelItem.Children[nLevel1 - 1]), "NAME"));
                    }
                    // Zones are importable through RoomZoneImportAttribute, which receives the
                    // same list of zone names that search offers.
                    AAdd(aReturn, new AllAttribInfo(cText, 2, 4, symAttribID, 3, default(__Symbol), default(__Usual), 10, "S", cQueryTemp, cColumn, cSearchQuery, true, new __Array(new __Usual[] { oLevelItem.Name, oLevelItem.Name }), aZoneNames, 2) { CustomImportAttribute = new RoomZoneImportAttribute(cText, cColumnName, this.oProject, aZoneNames), CanImportAttribute = true });
                }
            }
            //-----------------------------------------
            // Zeile für die Suche
            //-----------------------------------------
            AAdd(aReturn, new AllAttribInfoSearchSeparator());
            // Latest room log time. It is listed for every user, while the RFP counterpart below
            // depends on RoomRights.
            cTempExpr = "(SELECT MAX(time) FROM log_room WHERE room=XX.id)";
            AAdd(aReturn, new AllAttribInfo(Language.GetLang("LANG_LAST_CHANGED") + " " + Language.GetLang("LANG_ROOMCORE"), 2, 4, h._roomcorelastchanged, 3, default(__Symbol), default(__Usual), 12, "DT", cTempExpr, "room_core_last_changed", "", false, null, null, 2)
            {
                CanImportAttribute = false
            });
            if ((int)this.oProject.User.RoomRights < (int)XRight.RS_EDIT)
            {
                cTempExpr = "(SELECT MAX(time) FROM get_rfp_room_log(XX.id))";
                AAdd(aReturn, new AllAttribInfo(Language.GetLang("LANG_LAST_CHANGED") + " " + Language.GetLang("LANG_RFP"), 2, 4, h._rfplastchanged, 3, default(__Symbol), default(__Usual), 12, "DT", cTempExpr, "rfp_last_changed", "", false, null, null, 2)
                {
                    CanImportAttribute = false
                });
            }
            // The room id, with alias id, is always the last attribute and cannot be imported.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_ROOM_ID"), 4, h._id, 6, "I", "XX.id", "id", 3);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aReturn, oAttribInfo);
            // Cached only after every step has succeeded, so the next call returns this same array
            // instance.
            aCachedAttribs = aReturn;
            //------------------
            // Abschluss
            //------------------
            return aReturn;
        }

        /// <summary>
        /// Doppelt Hochkommas, damit ein Text als SQL-Literal eingesetzt werden kann
        /// </summary>
        private static string EscapeSqlText(string cText)
        {
            // Null becomes "", and each single quote is doubled. For example, "l'été" becomes
            // "l''été", which can sit inside '...' in SQL.
            return (cText ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Baut die Attribute der Zimmerfunktionsstruktur ein
        /// </summary>
        private void BuildFunctionLevelAttributes(__Array aAttributesToAppendTo)
        {
            // Reads the project's structure level names in order of no and turns each level N into
            // alias srN. It adds a number attribute and a name attribute per level, all sharing
            // one join onto a flattened level subquery. It also rebuilds the public join, where,
            // column and export properties.
            global::SQLQuery oQuery;
            var cCurrentLevelJoinName = "";
            var cCurrentLevelName = "";
            var cCurrentLevelNumber = "";
            int i = 1;
            AllAttribInfo oTempAttribInfo;
            __Array aFunctionLevelAttributes = new __Array();
            string cJoinExpression;
            int nCounter;
            uint nMax;
            // Wir holen uns die Ebenennamen aus der Datenbank und iterieren über die die erste Ebene ist im Query sr1, die letzte srn wobei n die laufende Ebenennummer ist
            oQuery = new global::SQLQuery("SELECT name FROM room_function_structure_name WHERE project_id=? ORDER BY no", new __Array(new __Usual[] { this.oProject.Number }));
            // On failure the properties keep their earlier values (constructor "" strings and null
            // arrays on a first build) and no level attributes are added.
            if (!oQuery.Success)
            {
                DebugOutput("RoomExcelExporter:BuildItemExportAttributes() Unable to get the level names.");
                oQuery.Close();
                return;
            }
            // Inetialisieren der Query-Teile, Reihenfolge der Spalten und Rückgabestrukturen
            this.aRoomFunctionIDColumns = new __Array();
            this.aRoomFunctionQueryColumnNames = new __Array();
            this.aRoomFunctionQueryInternalExportAttributes = new __Array();
            this.cRoomFunctionQueryJoinPart = "";
            this.cRoomFunctionQueryWherePart = "";
            var cSelectPart = "";
            var cWherePart = "";
            // Beachten von Leerzeichen im cWherePart sonst wird nicht alles aufgerufen
            while (!oQuery.EOF)
            {
                // Grundlegenden Namen für die Abfrage bauen
                cCurrentLevelJoinName = "sr" + AsString(i);
                cCurrentLevelName = cCurrentLevelJoinName + "name";
                cCurrentLevelNumber = cCurrentLevelJoinName + "no";
                // Wir bauen zuerst den Join Part und erweitetern die Where Klausel um die linke outer Tabelle
                if (i == 1)
                {
                    // The first level is the root table. Each later level is LEFT JOINed as the
                    // child of the previous one, so a path with fewer levels still yields a row,
                    // with NULLs for the missing depths.
                    this.cRoomFunctionQueryJoinPart = " room_function_structure " + cCurrentLevelJoinName;
                    this.cRoomFunctionQueryWherePart = "";
                }
                else
                {
                    // For i = 2, this appends " LEFT JOIN room_function_structure sr2 ON (sr1.id =
                    // sr2.parent)".
                    this.cRoomFunctionQueryJoinPart = this.cRoomFunctionQueryJoinPart + " LEFT JOIN room_function_structure " + cCurrentLevelJoinName + " ON (sr" + (i - 1).ToString() + ".id = " + cCurrentLevelJoinName + ".parent)";
                    // The OR is appended without a trailing space; the " r.level" added just after
                    // supplies the separating space.
                    this.cRoomFunctionQueryWherePart = this.cRoomFunctionQueryWherePart + " OR";
                }
                // Nun bauen wir den Select Part
                cSelectPart = cSelectPart + (i > 1 ? "," : "") + " " + cCurrentLevelJoinName + ".no as " + cCurrentLevelNumber + ", " + cCurrentLevelJoinName + ".name as " + cCurrentLevelName + ", " + cCurrentLevelJoinName + ".id AS " + cCurrentLevelJoinName + "id";
                // Matches the room's level against the id column of any depth in room_levels, so a
                // room attached at any depth finds its path row.
                cWherePart = cWherePart + (i > 1 ? " OR" : "") + " r.level = room_levels." + cCurrentLevelJoinName + "id";
                this.cRoomFunctionQueryWherePart = this.cRoomFunctionQueryWherePart + " r.level = " + cCurrentLevelJoinName + ".id";
                AAdd(this.aRoomFunctionIDColumns, cCurrentLevelJoinName + ".id");
                // The select expression is just the subquery alias (sr1no, sr1name), so these
                // values only exist once the shared join expression is applied.
                AAdd(aFunctionLevelAttributes, new AllAttribInfo(oQuery.FieldGetStringByName("name") + " (" + Language.GetLang("LANG_NO") + ")", 2, 4, String2Symbol(cCurrentLevelNumber), 3, default(__Symbol), default(__Usual), 12, "C", cCurrentLevelNumber, cCurrentLevelNumber, "", true, null, null, 1) { CanImportAttribute = false });
                AAdd(aFunctionLevelAttributes, new AllAttribInfo(oQuery.FieldGetStringByName("name") + " (" + Language.GetLang("LANG_NAME") + ")", 2, 4, String2Symbol(cCurrentLevelName), 3, default(__Symbol), default(__Usual), 12, "C", cCurrentLevelName, cCurrentLevelName, "", true, null, null, 1) { CanImportAttribute = false });
                AAdd(this.aRoomFunctionQueryColumnNames, cCurrentLevelNumber);
                AAdd(this.aRoomFunctionQueryColumnNames, cCurrentLevelName);
                // The internal export reads each level id through its alias srNid.
                AAdd(this.aRoomFunctionQueryInternalExportAttributes, new ExportAttribute(cCurrentLevelJoinName + ".id", (cCurrentLevelJoinName + "id"), (cCurrentLevelJoinName + "id"), 2, 1, "C"));
                i = i + 1;
                oQuery.Skip(1);
            }
            oQuery.Close();
            // Zusammenbauen des Querys für die Suche der Zimmerfunktionsstruktur, Beachten von Leerzeichen sonst wirds mit dem Suchen nichts
            cJoinExpression = "(SELECT " + cSelectPart + " FROM " + this.cRoomFunctionQueryJoinPart + " WHERE sr1.parent IS NULL) room_levels ON (" + cWherePart + ")";
            nMax = ALen(aFunctionLevelAttributes);
            // The join is set after the loop because it needs every level. With zero levels
            // nothing is appended here, and the properties end up as empty strings and arrays.
            for (nCounter = 1; nCounter <= nMax; nCounter = nCounter + 1)
            {
                oTempAttribInfo = (AllAttribInfo)__Usual.ToObject(aFunctionLevelAttributes[nCounter - 1]);
                // The parameter array is empty because the join expression contains no ? markers.
                oTempAttribInfo.SetJoinExpression(cJoinExpression, new __Array());
                AAdd(aAttributesToAppendTo, oTempAttribInfo);
            }
        }
    }
}
