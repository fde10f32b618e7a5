/*
 * Models one level of a project's hierarchical room function structure: it holds the level's
 * number, name, colour and planner, programmed and designed area figures, and reads and writes
 * them in the room_function_structure table through SQLQuery. Load fills the fields from a query
 * row. Save uses the lNew, lDeleted and lHasChanged flags to pick an insert, a delete or an
 * update, then reloads the name and full number that the database computes. Other methods fetch
 * the level's notes, files, images and diagrams, and a static cache holds the structure level
 * names. RoomLevelAreaFactory supplies an area query over a level's ancestors and descendants, and
 * RoomLevelItem places a single Room in the same tree under its level.
 */
#pragma warning disable 1591

#region Using Directives

using System;
using System.Linq;
using System.Collections.ObjectModel;

using XSharp;
using Domain;
using DYN = Domain.DynGui;

using Languages;
using Infrastructure;

#endregion

namespace Torvoza.Galtenix.Classes
{
    using Library = global::Library_XSharp.Functions;
    using RT = global::XSharp.RT.Functions;
    using Core = global::XSharp.Core.Functions;

    public class RoomLevel : AbstractRoomLevel
    {

        /// <summary>
        /// Static, so every RoomLevel instance shares it; GetRoomFunctionStructureNames fills it on
        /// first use and only RemoveCachedRoomFunctionStructureNames clears it.
        /// </summary>
        static string[] aRoomFunctionStructureNames;
        string cNumber;       //Nummer auf dieser Ebene des Baumes
        string cFullNo;       //Nummer in der gesammte Hiarachie, von Stamm an Aufwärt
        __Float nProgrammedArea;  //Programmierte Fläche aller Funktionseinheiten dieser Ebene
        __Float nDesignedArea;    //Geplante Fläche aller Räume dieser Ebene
        __Float nBimArea;
        /// <summary>
        /// Assigned only through the Spaces setter; NoSpaces counts its entries.
        /// </summary>
        __Array aSpaces;
        /// <summary>
        /// Planner gross and net areas entered for this level itself, loaded from
        /// programmed_gross_area/programmed_net_area and saved to the gross_area/net_area columns.
        /// </summary>
        decimal nFunctionPlannerGrossArea;
        decimal nFunctionPlannerNetArea;
        decimal nProgrammedGrossNetFactor;
        /// <summary>
        /// Summed areas loaded from sum_gross_area/sum_net_area; the programmed properties prefer
        /// these once the level has rooms.
        /// </summary>
        decimal nSumProgrammedGrossArea;
        decimal nSumProgrammedNetArea;
        decimal nDesignedGrossArea;
        /// <summary>
        /// Loaded from sum_designed_gross_area and exposed read-only through SumDesignedGrossArea.
        /// </summary>
        decimal nSumDesignedGrossArea;
        int nDiagramCount;

        #region --- Properties

        public virtual string AreaUnit {
            get {
                // Without a project there is no unit to report, so a "??" placeholder is shown.
                if (oProject == null) {
                    return "??";
                } else {
                    return oProject.AreaUnit;
                }
            }
        }

        public virtual __Float BimArea {
            get {
                // A display format of width 12 with 2 decimals is applied on every read; the
                // setter stores the value as given.
                return RT.FloatFormat(nBimArea, 12, 2);
            }
            set {
                nBimArea = value;
            }
        }

        public virtual decimal BimAreaAsDecimal {
            get {
                return Library.FromFloatToSystemDecimal(BimArea.Value);
            }
        }

        public override string ChildType {
            get {
                // LevelNames is read from the room manager by name; the entry after this level's
                // depth names the kind of child level it can hold.
                var aLevelNames = (__Array) RT.IVarGet(oProject.RoomManager, "LevelNames");
                // Too few names means this is the deepest level, so it gets no child type; e.g.
                // ClassDepth 1 needs at least 3 names. An empty ChildType also drops the "new"
                // entry from ContextMenuAIDs.
                if (RT.ALen(aLevelNames) < ClassDepth + 2) {
                    return "";
                } else {
                    return (string) aLevelNames[ClassDepth + 1];
                }
            }
        }
        
        public override __Array ContextMenuAIDs {
            get {
                // Each menu entry is a three-element array of a numeric id, a localized caption
                // and a boolean flag; -1 entries are inserted between groups.
                var aResult = new __Array(new __Usual[0]);
                if (!RT.Empty(ChildType)) {
                    RT.AAdd(aResult, new __Array(new __Usual[] {1032, Language.GetLang("LANG_NEW") + " " + Core.Lower(ChildType), true}));
                }
                RT.AAdd(aResult, new __Array(new __Usual[] {1033, Language.GetLang("LANG_EDIT") + " " + Core.Lower(TypeText), true}));
                // The delete entry's flag is true only when the level has no children or the user
                // has write admin rights; Save asks again before removing a level that has
                // contents.
                RT.AAdd(aResult, new __Array(new __Usual[] {1062, Language.GetLang("LANG_DELETE") + " " + Core.Lower(TypeText), RT.ALen(aChildren) == 0 || oProject.User.AdmRights == PermissionLevel.Write}));
                RT.AAdd(aResult, -1);
                RT.AAdd(aResult, new __Array(new __Usual[] {1393, Language.GetLang("LANG_MOVE"), true}));
                RT.AAdd(aResult, new __Array(new __Usual[] {1394, Language.GetLang("LANG_COPY"), true}));
                // The second -1 is added only for users with write room rights; the final entry
                // has an empty caption.
                if (oProject.User.RoomRights == PermissionLevel.Write) {
                    RT.AAdd(aResult, -1);
                }
                RT.AAdd(aResult, new __Array(new __Usual[] {1090, "", true}));
                return aResult;
            }
        }

        public virtual int DiagramCount {
            get {
                return nDiagramCount;
            }
            set {
                var val = value;
                // Notifies only on a real change; Load writes the field directly, so loading
                // raises no notification.
                if (nDiagramCount != val) {
                    nDiagramCount = val;
                    OnPropertyChanged("DiagramCount", false);
                }
            }
        }

        public virtual string FullNo {
            get {
                // An empty cache asks the database function full_room_level_no for this id. If the
                // query fails, "" is returned and the cache stays empty, so the next read tries
                // again. Load and LoadNameAndNumber usually fill it from their rows, which avoids
                // this extra query.
                if (RT.Empty(cFullNo)) {
                    var oQuery = new global::SQLQuery("SELECT full_room_level_no(?)", new __Array(new __Usual[] {nID}), false);
                    if (!oQuery.Success) {
                        oQuery.Close();
                        return "";
                    }
                    cFullNo = (string) oQuery.FieldGet(1);
                    oQuery.Close();
                }
                return cFullNo;
            }
            set {
                cFullNo = value;
            }
        }

        public override string Label {
            get {
                string cResult = "";
                // Reads the cFullNo field, not FullNo, so building a label never queries the
                // database; with no full number yet the label starts with " - ".
                cResult = RT.AsString(cFullNo) + " - " + cName;
                return PostGetLabel(cResult);
            }
        }

        public override DBItemPicture NewImageObject {
            get {
                // A blank picture with id 0, linked back to this level through ItemToGetIdFor so
                // it can get the level's id.
                return new FunctionProgramLevelPicture(oProject, 0, "", "", "", 0, "", "", "") {ItemToGetIdFor = this};
            }
        }

        public virtual int NoSpaces {
            get {
                return (int) RT.ALen(aSpaces);
            }
        }

        public virtual string Number {
            get {
                return cNumber;
            }
            set {
                var val = value;
                // Label and FullNo are notified because they depend on the number, but cFullNo
                // itself is only recomputed when Save reloads it through LoadNameAndNumber.
                if (cNumber != val) {
                    cNumber = val;
                    OnPropertyChanged("Number");
                    OnPropertyChanged("Label", false);
                    OnPropertyChanged("FullNo", false);
                }
            }
        }

        public override string ParentStrId {
            get {
                // A parent id below 1 marks a top-level entry attached to the project's root item:
                // parent 7 gives "RoomLevel7", parent 0 gives "RoomRootItem" plus the project
                // number. StrId uses the same "RoomLevel" prefix, so children find their parent.
                if (nParentID >= 1) {
                    return "RoomLevel" + RT.AsString(nParentID);
                } else {
                    return "RoomRootItem" + oProject.Number;
                }
            }
        }

        public virtual decimal RoomCount {
            get {
                // nNoMembers comes from the no_rooms column; the programmed properties use it to
                // choose between summed and planner figures.
                return nNoMembers;
            }
        }

        public virtual __Array Spaces {
            get {
                return aSpaces;
            }
            set {
                aSpaces = value;
            }
        }

        public override string StrId {
            get {
                return "RoomLevel" + RT.AsString(nID);
            }
        }
        #endregion

        #region --- Designed X Properties

        public virtual __Float DesignedArea {
            get {
                return nDesignedArea;
            }
            set {
                nDesignedArea = value;
            }
        }

        public virtual decimal DesignedGrossArea {
            get {
                return nDesignedGrossArea;
            }
            set {
                var val = value;
                if (nDesignedGrossArea != val) {
                    nDesignedGrossArea = val;
                    OnPropertyChanged("DesignedGrossArea");
                }
            }
        }

        public virtual decimal DesignedGrossNetFactor {
            get {
                // A zero net area would divide by zero, so the factor is 0 then; gross 120 over
                // net 100 gives 1.2.
                if (DesignedNetArea == 0) {
                    return 0;
                } else {
                    return Math.Round(DesignedGrossArea / DesignedNetArea, 2);
                }
            }
        }

        public virtual decimal DesignedNetArea {
            get {
                // DesignedArea is the float loaded from sum_aqtual, converted to decimal here.
                return Library.FromFloatToSystemDecimal(DesignedArea);
            }
        }

        public virtual decimal SumDesignedGrossArea {
            get {
                return nSumDesignedGrossArea;
            }
        }

        public virtual decimal SumDesignedNetArea {
            get {
                // Has no field of its own and returns the same value as DesignedNetArea.
                return DesignedNetArea;
            }
        }

        #endregion

        #region --- Programmierung Properties


        public virtual decimal FunctionPlannerGrossArea {
            get {
                return nFunctionPlannerGrossArea;
            }
            set {
                var val = value;
                if (nFunctionPlannerGrossArea != val) {
                    nFunctionPlannerGrossArea = val;
                    OnPropertyChanged("FunctionPlannerGrossArea");
                }
            }
        }

        public virtual decimal FunctionPlannerGrossNetFactor {
            get {
                // The denominator is ProgrammedNetArea, so once the level has rooms the summed net
                // area is used while the numerator stays the planner gross; planner gross 150 over
                // net 120 gives 1.25.
                var nNet = ProgrammedNetArea;
                if (nNet == 0) {
                    return 0;
                } else {
                    return Math.Round(nFunctionPlannerGrossArea / nNet, 2);
                }
            }
        }

        public virtual decimal FunctionPlannerNetArea {
            get {
                return nFunctionPlannerNetArea;
            }
            set {
                var val = value;
                if (nFunctionPlannerNetArea != val) {
                    nFunctionPlannerNetArea = val;
                    OnPropertyChanged("FunctionPlannerNetArea");
                }
            }
        }

        public virtual __Float ProgrammedArea {
            get {
                return nProgrammedArea;
            }
            set {
                nProgrammedArea = value;
            }
        }

        public virtual decimal ProgrammedAreaAsDecimal {
            get {
                return Library.FromFloatToSystemDecimal(ProgrammedArea);
            }
        }

        public virtual decimal ProgrammedGrossArea {
            get {
                // With rooms the summed gross is returned. Without rooms the result is
                // ProgrammedNetArea, which is the planner net area; e.g. 0 rooms, planner net 80,
                // planner gross 100 returns 80.
                if (RoomCount > 0) {
                    return nSumProgrammedGrossArea;
                } else {
                    return ProgrammedNetArea;
                }
            }
        }

        public virtual decimal ProgrammedGrossNetFactor {
            get {
                return nProgrammedGrossNetFactor;
            }
            set {
                var val = value;
                if (nProgrammedGrossNetFactor != val) {
                    nProgrammedGrossNetFactor = val;
                    OnPropertyChanged("ProgrammedGrossNetFactor");
                }
            }
        }

        public virtual decimal ProgrammedNetArea {
            get {
                // With at least one room the database sum is used, otherwise the net area entered
                // in the planner for this level.
                if (RoomCount > 0) {
                    return nSumProgrammedNetArea;
                } else {
                    return nFunctionPlannerNetArea;
                }
            }
        }

        public virtual decimal SumProgrammedGrossArea {
            get {
                return nSumProgrammedGrossArea;
            }
            set {
                var val = value;
                if (nSumProgrammedGrossArea != val) {
                    nSumProgrammedGrossArea = val;
                    OnPropertyChanged("SumProgrammedGrossArea", false);
                }
            }
        }
        
        public virtual decimal SumProgrammedNetArea {
            get {
                return nSumProgrammedNetArea;
            }
            set {
                var val = value;
                if (nSumProgrammedNetArea != val) {
                    nSumProgrammedNetArea = val;
                    OnPropertyChanged("SumProgrammedNetArea", false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Null number fields become empty strings. An empty cNo or a zero nParent leaves the
        /// current values in place, so a zero parent keeps whatever nParentID already holds.
        /// </summary>
        public RoomLevel(int nID, string cName, Project oProject, string cNo, int nParent) : base(nID, cName, oProject) {
            cNumber = cNumber ?? "";
            cFullNo = cFullNo ?? "";
            if (!RT.Empty(cNo)) {
                cNumber = cNo;
            }
            if (!RT.Empty(nParent)) {
                nParentID = nParent;
            }
        }

        public sealed override __Array GetAllFunctionProgramElementNotes() {
            // Notes for this level are ordered by flag, group and group element number. A failed
            // query yields an empty array, whereas GetFiles returns null.
            var oQuery = new global::SQLQuery("SELECT * FROM function_program_function_structure_element_note WHERE level_id = ? ORDER BY flag_no, group_no, group_element_no", new __Array(new __Usual[] {ID}), false);
            if (!oQuery.Success) {
                oQuery.Close();
                return new __Array(new __Usual[0]);
            }
            var aResult = new __Array(new __Usual[0]);
            while (!oQuery.EOF) {
                // The note is built from its key columns, then Load fills the rest from the same
                // row before the cursor moves on.
                var oNote = new FunctionProgramRoomLevelElementNote((int) oQuery.FieldGetByName("id"), oProject, (string) oQuery.FieldGetByName("flag_no"), (string) oQuery.FieldGetByName("group_no"), (string) oQuery.FieldGetByName("group_element_no"), this);
                oNote.Load(oQuery);
                RT.AAdd(aResult, new __Usual(oNote));
                oQuery.Skip(1);
            }
            oQuery.Close();
            return aResult;
        }
        
        public override __Array GetFiles(params __Usual[] aParameters) {
            var oFSM = oProject.FileServiceManager;
            var aResult = new __Array(new __Usual[0]);
            // The left join on users keeps files whose uploader has no users row. A failed query
            // returns null, not an empty array, so callers must handle both.
            var oQuery = new global::SQLQuery("SELECT * FROM room_function_structure_file JOIN room_function_structure_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE level_id = ? ORDER BY document_name", new __Array(new __Usual[] {nID}), false);
            if (!oQuery.Success) {
                oQuery.Close();
                return null;
            }
            while (!oQuery.EOF) {
                var oItem = new RoomLevelFile(oQuery.FieldGetIntByName("fileid"), this, oProject);
                oItem.Load(oQuery);
                // The file service manager is assigned after Load, so every returned file can
                // reach the file service.
                oItem.FileServiceManager = oFSM;
                RT.AAdd(aResult, new __Usual(oItem));
                oQuery.Skip(1);
            }
            oQuery.Close();
            return aResult;
        }

        public virtual System.Drawing.Color GetSystemDrawingColor() {
            // The stored colour text is parsed by ColorConverter, so Color must hold a name or
            // value that the converter recognises.
            return (System.Drawing.Color) new System.Drawing.ColorConverter().ConvertFromString(Color);
        }

        public override bool Load(global::SQLQuery oQuery) {
            bool lNew = false;
            // With no query passed in, this method runs the factory's single-row query for nID,
            // owns it and closes it at the end. A query passed in stays open so the caller can
            // keep reading rows.
            if (RT.Empty(oQuery)) {
                oQuery = new global::SQLQuery(new RoomLevelItemFactory(oProject).QuerySingle, new __Array(new __Usual[] {nID}), false);
                lNew = true;
                if (!oQuery.Success || oQuery.EOF) {
                    oQuery.Close();
                    return false;
                }
            }
            cName = oQuery.FieldGetStringByName("name");
            // The number is trimmed; the other text columns are taken as read.
            cNumber = Core.AllTrim(oQuery.FieldGetStringByName("no"));
            nParentID = oQuery.FieldGetIntByName("parent");
            nNoMembers = oQuery.FieldGetIntByName("no_rooms");
            cFullNo = oQuery.FieldGetStringByName("full_no");
            cColor = oQuery.FieldGetStringByName("color");
            nDiagramCount = oQuery.FieldGetIntByName("diagram_count");
            nFunctionPlannerGrossArea = Library.FromDBToDecimal(oQuery.FieldGetByName("programmed_gross_area"));
            nFunctionPlannerNetArea = Library.FromDBToDecimal(oQuery.FieldGetByName("programmed_net_area"));
            nProgrammedGrossNetFactor = Library.FromDBToDecimal(oQuery.FieldGetByName("gross_net_factor"));
            nSumProgrammedGrossArea = Library.FromDBToDecimal(oQuery.FieldGetByName("sum_gross_area"));
            nSumProgrammedNetArea = Library.FromDBToDecimal(oQuery.FieldGetByName("sum_net_area"));
            nDesignedGrossArea = Library.FromDBToDecimal(oQuery.FieldGetByName("designed_gross_area"));
            nSumDesignedGrossArea = Library.FromDBToDecimal(oQuery.FieldGetByName("sum_designed_gross_area"));
            // The designed and programmed totals are kept as floats, from sum_aqtual and
            // sum_programmed.
            nDesignedArea = Library.FromDBToFloat(oQuery.FieldGetByName("sum_aqtual"));
            nProgrammedArea = Library.FromDBToFloat(oQuery.FieldGetByName("sum_programmed"));
            if (lNew) { 
                oQuery.Close();
            }
            // Cleared so a freshly loaded level is not written back by the next Save.
            lHasChanged = false;
            return true;
        }

        public override FileRecord NewFile(params __Usual[] aTypeSpecificClassParams) {
            var oFSM = oProject.FileServiceManager;
            // Id 0 marks an unsaved file; it shares the project's file service manager.
            return new RoomLevelFile(0, this, oProject) {FileServiceManager = oFSM};
        }

        public sealed override FunctionProgramElementNote NewFunctionProgramElementNote(DYN.GroupElementCache oNoteForGEC) {
            // An empty group element cache cannot supply flag, group and element numbers, so a
            // debug message is written and null returned.
            if (RT.Empty(oNoteForGEC)) {
                Library.DebugOutput("ERROR - Unable to create note for empty group element cache!");
                return null;
            }
            return new FunctionProgramRoomLevelElementNote(0, oProject, oNoteForGEC.Group.Flag.FlagNo, oNoteForGEC.Group.GroupNo, oNoteForGEC.GroupElementNo, this);
        }

        public override bool Save() {
            // When nothing is new, deleted or changed, there is nothing to write and the call
            // counts as success.
            if (!lNew && !lDeleted && !lHasChanged) {
                return true;
            }
            global::SQLQuery oQuery;
            if (lNew) {
                // A new level without a number is refused before any database work.
                if (RT.Empty(cNumber)) {
                    return false;
                }
                // The id is taken from the sequence first, so nID is known for the insert and for
                // full_room_level_no in its RETURNING clause.
                oQuery = new global::SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] {"room_function_structure_id_seq"}));
                if (!oQuery.Success) {
                    oQuery.Close();
                    return false;
                }
                nID = Library.FromDBToInt(oQuery.FieldGet(1));
                oQuery.Close();
                oQuery = new global::SQLQuery("INSERT INTO room_function_structure (id, project_id, no, name, parent, gross_area, net_area, gross_net_factor, color, designed_gross_area) VALUES (?,?,?,?,?,?,?,?,?,?) RETURNING name, full_room_level_no(id) as full_no", new __Array(new __Usual[] {nID, oProject.Number, cNumber, cName, nParentID, nFunctionPlannerGrossArea, nFunctionPlannerNetArea, nProgrammedGrossNetFactor, cColor, nDesignedGrossArea}), new __Array(new __Usual[] {false, false, true, true, true, false, false, false, true, false}));
                // Reads the returned name and full number into the fields and notifies the label
                // properties; the shared tail below then checks the same query to clear the flags.
                LoadNameAndNumber(oQuery);
            } else if (lDeleted) {
                // Find children:
                if (oProject.User.AdmRights == PermissionLevel.Write) {
                    // Counts rooms on this level or on any descendant level listed in the tree
                    // helper table. Only users with write admin rights get this check; for others
                    // the plain DELETE below runs directly.
                    oQuery = new global::SQLQuery("SELECT count(*) FROM room where level in (SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id=?) OR level=?", new __Array(new __Usual[] {nID, nID}), false);
                    // When there are sublevels or rooms and the user confirms, delete_room_level
                    // does the whole removal and returns at once. If the user declines, nothing
                    // is deleted and Save returns false.
                    if (HasChildren || (oQuery.Success && oQuery.FieldGet(1) > 0)) {
                        if (Library.YesNoBox(Language.GetLang("LANG_DELETE"), Language.GetLang("LANG_DELETE_LEVEL_WITH_ROOM_OR_SUBLEVELS"), null)) {
                            oQuery.Close();
                            oQuery = new global::SQLQuery("SELECT delete_room_level(?)", new __Array(new __Usual[] {nID}), false);
                            if (oQuery.Success) {
                                oQuery.Close();
                                return true;
                            } else {
                                oQuery.Close();
                                return false;
                            }
                        } else {
                            oQuery.Close();
                            return false;
                        }
                    }
                    oQuery.Close();
                }
                // Plain delete, reached when the level has no sublevels or rooms, or when the user
                // lacks write admin rights.
                oQuery = new global::SQLQuery("DELETE FROM room_function_structure WHERE id = ?", new __Array(new __Usual[] {nID}));
            } else {
                // Update:
                oQuery = new global::SQLQuery("UPDATE room_function_structure SET no = ?, name = ?, gross_area=?, net_area=?, gross_net_factor=?, color=?, designed_gross_area=?, parent=?, project_id=? WHERE id = ? RETURNING name, full_room_level_no(id) as full_no", new __Array(new __Usual[] {cNumber, cName, nFunctionPlannerGrossArea, nFunctionPlannerNetArea, nProgrammedGrossNetFactor, cColor, nDesignedGrossArea, nParentID, oProject.Number, nID}), new __Array(new __Usual[] {false, true, false, false, false, true, false, true, false, false}));
                LoadNameAndNumber(oQuery);
            }
            // Flags are cleared only on success; after a failure they stay set, so the next Save
            // repeats the same insert, delete or update.
            if (oQuery.Success) {
                lNew = false;
                lDeleted = false;
                lHasChanged = false;
                oQuery.Close();
                return true;
            } else {
                oQuery.Close();
                return false;
            }
        }

        protected sealed override __Array GetImages(bool lAssignedToGroupElement, DYN.GroupElementCache oLimitToGroupElementCache) {
            global::SQLQuery oQuery;
            var aResult = new __Array(new __Usual[0]);
            FunctionProgramLevelPicture oNImage;
            FunctionProgramDiagramPicture oDImage;
            string cSQL = "";
            __Array aParams = new __Array(new __Usual[] {nID});
            string cDiagramNote = "";
            
            // For Program Note:
            cSQL = GetImagesQuery("function_program_function_structure_image", "level_id = ? ", aParams, lAssignedToGroupElement, oLimitToGroupElementCache);
            // The SQL and parameters come from GetImagesQuery, which narrows the level's note
            // images by the group element arguments.
            oQuery = new global::SQLQuery(cSQL, aParams, false);
            if (!oQuery.Success) {
                oQuery.Close();
                // A failure returns null and discards any images already collected.
                return null;
            }
            while (!oQuery.EOF) {
                oNImage = new FunctionProgramLevelPicture(
                    oProject,
                    oQuery.FieldGetIntByName("id"),
                    Library.FormatDateTimeString(oQuery.FieldGetDateTimeByName("time")),
                    oQuery.FieldGetStringByName("full_name"),
                    oQuery.FieldGetStringByName("note"),
                    oQuery.FieldGetIntByName("position"),
                    oQuery.FieldGetStringByName("flag_no"),
                    oQuery.FieldGetStringByName("group_no"),
                    oQuery.FieldGetStringByName("group_element_no")
                );
                RT.AAdd(aResult, new __Usual(oNImage));
                oQuery.Skip(1);
            }
            oQuery.Close();
            
            // For Diagrams:
            if (oLimitToGroupElementCache == null) {
                cSQL = "SELECT id, name, description FROM diagram WHERE level_id=?";
                aParams = new __Array(new __Usual[] {nID});
                oQuery = new global::SQLQuery(cSQL, aParams, false);
                if (!oQuery.Success) {
                    oQuery.Close();
                    return null;
                }
                while (!oQuery.EOF) {
                    cDiagramNote = Library.FromDBToString(oQuery.FieldGetByName("description"));
                    // An empty description yields an empty note; otherwise the note is "name -
                    // description", e.g. "Flow" and "Ground floor" give "Flow - Ground floor".
                    if (RT.Empty(cDiagramNote)) {
                        cDiagramNote = "";
                    } else {
                        cDiagramNote = Library.FromDBToString(oQuery.FieldGetByName("name")) + " - " + cDiagramNote;
                    }
                    
                    // Diagrams have no stored time or author, so a default DateTime and an empty
                    // name are used.
                    oDImage = new FunctionProgramDiagramPicture(
                        oProject,
                        (int) oQuery.FieldGetByName("id"),
                        Library.FormatDateTimeString(new DateTime()),
                        "",
                        cDiagramNote,
                        0
                    );
                    RT.AAdd(aResult, new __Usual(oDImage));
                    oQuery.Skip(1);
                }
                oQuery.Close();
            }
            return aResult;
        }

        private bool LoadNameAndNumber(global::SQLQuery oQuery) {
            // The query is closed on both paths, so callers must not read from it afterwards.
            if (!oQuery.Success || oQuery.EOF) {
                oQuery.Close();
                return false;
            }
            cName = oQuery.FieldGetStringByName("name");
            cFullNo = oQuery.FieldGetStringByName("full_no");
            oQuery.Close();
            // Number is notified as well, even though only name and full number are read here.
            OnPropertyChanged("Number", false);
            OnPropertyChanged("Label", false);
            OnPropertyChanged("FullNo", false);
            return true;
        }

        public static string[] GetRoomFunctionStructureNames(Project oProject) {
            // RT.Empty treats a null or empty array alike, so a project with no names queries
            // again on every call.
            if (RT.Empty(aRoomFunctionStructureNames)) {
                var oQuery = new global::SQLQuery("SELECT name FROM room_function_structure_name WHERE project_id=? ORDER BY no", new __Array(new __Usual[] {oProject.Number}));
                if (!oQuery.Success) {
                    oQuery.Close();
                    return null;
                }
                // The array is sized from RowCount before iterating, and each row fills the next
                // slot.
                aRoomFunctionStructureNames = new string[oQuery.RowCount];
                int i = 0;
                while (!oQuery.EOF) {
                    aRoomFunctionStructureNames[i] = oQuery.FieldGetStringByName("name");
                    i++;
                    oQuery.Skip(1);
                }
                oQuery.Close();
            }
            return aRoomFunctionStructureNames;
        }

        public static ObservableCollection<string> GetRoomFunctionStructureNamesCollection(Project oProject) {
            // Called first so that the static cache is filled; the names are then copied from that
            // field. A null or empty result gives an empty collection.
            if (RT.Empty(GetRoomFunctionStructureNames(oProject))) {
                return new ObservableCollection<string>();
            }
            var oResult = new ObservableCollection<string>();
            for (int i = 0; i < aRoomFunctionStructureNames.Length; i++) {
                oResult.Add(aRoomFunctionStructureNames[i]);
            }
            return oResult;
        }

        public static void RemoveCachedRoomFunctionStructureNames() {
            // The next GetRoomFunctionStructureNames call reads the names from the database again.
            aRoomFunctionStructureNames = null;
        }

    }

    // *************************************************************************************************

    public class RoomLevelAreaFactory : RoomLevelItemFactory {
        public RoomLevelAreaFactory(Project oProject) : base(oProject) {
            LimitItemParamsBeforeExtraParams = false;
        }

        public override string Query {
            get {
                // Combines the summed areas from level_sqm_sum with the colour from
                // room_function_structure and a constant diagram_count of 0. It returns the level
                // itself, its descendants and its ancestors within the project, which takes four
                // parameters.
                return "SELECT s.*, full_room_level_no(id) as full_no, 0 as diagram_count, f.color FROM level_sqm_sum s JOIN room_function_structure f USING (id) WHERE (EXISTS (SELECT * FROM room_function_structure_tree_helper h WHERE (s.id=h.child_id AND h.parent_id=?) OR (s.id=h.parent_id AND h.child_id=?)) OR s.id=?) AND s.project_id=? ORDER BY no";
            }
        }
    }

    // *************************************************************************************************

    public class RoomLevelItem : LevelItemDBItemWrapper {
        /// <summary>The tree node of a room under its room level (nLevel).</summary>
        public RoomLevelItem(int nId, string cName, Project oProject, int nLevel) : base(nId, cName, oProject)
        {
        	// The parent is the room's level id, so ParentStrId places the room under "RoomLevel"
        	// plus that id.
        	this.nParentID = nLevel;
        }

        /// <summary>
        /// Set only through the Room property; Label dereferences it, so it must be set before the
        /// label is read.
        /// </summary>
        Room oRoom;

        public override object DBItem {
            get {
                return oRoom;
            }
        }

        public override string Label {
            get {
                return oRoom.RoomFunctionNumber + " - " + oRoom.FullName;
            }
        }

        public override string ParentStrId {
            get {
                return "RoomLevel" + RT.AsString(nParentID);
            }
        }

        public virtual Room Room {
            get {
                return oRoom;
            }
            set {
                oRoom = value;
            }
        }

        public override string StrId {
            get {
                // The "Room" prefix keeps room node ids apart from "RoomLevel" ids in the same
                // tree.
                return "Room" + RT.AsString(nID);
            }
        }

        // Should never occur!:
        public override bool Load(global::SQLQuery oQuery) {
            // Returns false without reading the query, so any caller sees a failed load.
            return false;
        }

        // Should never occur!:
        public override bool Save() {
            // Writes nothing and reports failure.
            return false;
        }
    }
}

#pragma warning restore 1591
