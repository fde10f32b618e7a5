/*
 * Updates existing standard rooms from an Excel sheet by matching each row to a room, either by
 * its code (room function number) or by its name, as chosen in a combobox added to the dialog's
 * settings. BuildImportAttributes picks the code, name and other attributes.
 * _ValidateImportAttributes records the chosen option and calls LoadRoomMaps to fill the lookup
 * dictionaries. ImportRow relies on those dictionaries to find, update and save one room per row.
 * BeforeImport reads a value from the room id sequence into nCurrentId, and AfterImport writes it
 * back with setval after adding logical field data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using XSharp;
using VO;
using Domain;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;
using Desktop.Common;
using Desktop.Common.Dialogs.Legacy;
using Frontend.Infrastructure.Preferences;
using Library_XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
/// <summary>
/// The RoomTemplateExcelUpdaterDialog class.
/// </summary>
public class RoomTemplateExcelUpdaterDialog : ExcelUpdaterDialog, IVulcanDialog {
    /// <summary>
    /// Raised from EndDialog with the integer result, before the base class closes the dialog.
    /// </summary>
    public virtual EventHandler<int> DialogClosingEvent { get; set; }

    /// <summary>
    /// These symbols are compared with each attribute's AssignSymbol in BuildImportAttributes to
    /// pick out the name, code and note attributes.
    /// </summary>
    private static readonly __Symbol _name = new __Symbol("NAME");
    private static readonly __Symbol _roomfunctionnumber = new __Symbol("ROOMFUNCTIONNUMBER");
    private static readonly __Symbol _note = new __Symbol("NOTE");

    // The string options shown in the combobox
    private string OPTION_ROOM_NAME;
    /// <summary>
    /// These localized labels are the combobox items, the values stored in cSelectedRoomIDOption,
    /// and the keys passed to SetMandatoryAttributeStatus, so all three must stay the same strings.
    /// </summary>
    private string OPTION_ROOM_CODE;

    // Controls
    private GUIElementComboBox oRoomOptions;

    // Attributes
    private SimpleImportAttribute oRoomCodeAttribute;
    /// <summary>
    /// Assigned only in BuildImportAttributes. ImportRow reads the identifying column through
    /// DataColInRow on one of them.
    /// </summary>
    private SimpleImportAttribute oRoomNameAttribute;

	// Member variables
	private string cDefaultPrefix;
	/// <summary>
	/// Set only in _ValidateImportAttributes, and only to OPTION_ROOM_CODE or OPTION_ROOM_NAME; it
	/// stays empty until then.
	/// </summary>
	private string cSelectedRoomIDOption;
	private string cSeperator;
	/// <summary>
	/// Holds the value read by nextval in BeforeImport, which SetCurrentId passes to setval in
	/// AfterImport.
	/// </summary>
	private int nCurrentId;
    /// <summary>
    /// Keyed by room function number, keeping the first room per number in room_func_no order.
    /// </summary>
    private Dictionary<string, StandardRoom> oAllRoomsByCode;
    /// <summary>
    /// Keyed by the chosen identifier, either the code or the name, and keeps the first room for
    /// each key.
    /// </summary>
    private Dictionary<string, StandardRoom> oAllRoomsByKey;
    /// <summary>
    /// Holds every key seen more than once. ImportRow only checks these keys and never uses the
    /// stored room.
    /// </summary>
    private Dictionary<string, StandardRoom> oDuplicateRooms;
    /// <summary>
    /// True only when the user's room rights equal PermissionLevel.Write exactly.
    /// </summary>
    private bool lHasLimitedRoomRights;

    private SimpleImportAttribute oNoteAttribute;

    /// <summary>
    /// The RoomTemplateExcelUpdaterDialog constructor.
    /// </summary>
    /// <param name="oOwner">The oOwner.</param>
    /// <param name="oProject">The oProject.</param>
    public RoomTemplateExcelUpdaterDialog(IntPtr oOwner,Project oProject) : base(oOwner,oProject,true) {
        OPTION_ROOM_NAME = Language.GetLang("LANG_STANDARDROOMNAME");
        OPTION_ROOM_CODE = Language.GetLang("LANG_CODE");
        cDefaultPrefix = cDefaultPrefix ?? "";
        cSelectedRoomIDOption = cSelectedRoomIDOption ?? "";
        cSeperator = cSeperator ?? "";
        lEnableMatchedFields = true;
        Caption =Language.GetLang("LANG_UPDATE_ROOM_TEMPLATES_FROM_EXCEL");

        // Both preference values overwrite the empty defaults set just above.
        cDefaultPrefix = oProject.AppData.GetPreferenceValue("func_no_std_room_prefix");
        cSeperator = oProject.AppData.GetPreferenceValue("func_no_std_room_seperator");

        // Starts with code as the identifier, matching the combobox default set in
        // AddExtraSettings.
        SelectedRoomOptionChanged(OPTION_ROOM_CODE);
    }

    /// <summary>
    /// The Focus method.
    /// </summary>
    public virtual void Focus() {
        @SetFocus();
    }

    /// <summary>
    /// The GetHandle method.
    /// </summary>
    /// <returns>The value of the operation.</returns>
    public virtual IntPtr GetHandle() {
        return (IntPtr)this.@Handle();
    }

    /// <summary>
    /// The GetCaption method.
    /// </summary>
    /// <returns>The value of the operation.</returns>
    public virtual string GetCaption() {
        return this.Caption;
    }

    /// <summary>
    /// The EndDialog method.
    /// </summary>
    /// <param name="nResult">The nResult.</param>
    /// <returns>The value of the operation.</returns>
    public override __Usual EndDialog(params __Usual[] a) {
		#pragma warning disable 219
		// Takes the first argument as the result, or NIL when none is passed. It is cast to Int32
		// for the event and passed unchanged to the base class.
		var nResult = (a != null ? a.Length : 0)<1? __Usual._NIL: a[0];
		#pragma warning restore 219
		var nRes = (Int32)nResult;
        if (DialogClosingEvent != null) {
            DialogClosingEvent(this,nRes);
        }
        return base.EndDialog(nResult);
    }

    /// <summary>
    /// The AddExtraSettings method.
    /// </summary>
    /// <param name="oDrawer">The oDrawer.</param>
    public override void AddExtraSettings(DynamicGUIDrawer oDrawer) {

        __Array aOptions = new __Array();

        // Each entry pairs the displayed text with an identical value, so CurrentItem returns the
        // label itself.
        AAdd(aOptions,new __Array(new __Usual[] {OPTION_ROOM_CODE,OPTION_ROOM_CODE}));
        AAdd(aOptions,new __Array(new __Usual[] {OPTION_ROOM_NAME,OPTION_ROOM_NAME}));

        oRoomOptions = new GUIElementComboBox(aOptions,4,new Dimension(210,20),"",false);
        oRoomOptions.DefaultVal =OPTION_ROOM_CODE;

        oDrawer.Add(Language.GetLang("LANG_IDENTIFICATION_OPTION_FOR_ROOM"),oRoomOptions);
    }

    /// <summary>
    /// The AfterImport method.
    /// </summary>
    /// <returns>The value of the operation.</returns>
    public override bool AfterImport(params __Usual[] args) {
        var lSuccess = true;

        // Runs only when at least one row was affected and dynamic attributes were part of the
        // import.
        if (oLogger.AffectedRows>0 && IncludeDynamicAttributeInImport()) {
            // For each room that has data on a field f2 whose disabled_by array names a logical
            // field f1 (element 3 is the group, 2 the group element, 1 the field), inserts a true
            // value for f1 in that room unless that room already has a row for f1. DISTINCT keeps
            // one insert per field and room.
            var cSQL = "INSERT INTO rfp_data_std_room(flag_no, group_no, group_element_no, field_no, logical_data, room) SELECT DISTINCT f1.flag_no, f1.group_no, f1.group_element_no, f1.field_no, true, d2.room FROM rfp_field f1, rfp_field f2, rfp_data_std_room d2 WHERE f1.type='l' AND f1.flag_no=f2.flag_no AND trim(f2.disabled_by[3])=f1.group_no and trim(f2.disabled_by[2]) = f1.group_element_no and trim(f2.disabled_by[1]) = f1.field_no AND d2.flag_no=f2.flag_no and d2.group_no=f2.group_no AND d2.group_element_no=f2.group_element_no AND d2.field_no=f2.field_no AND NOT EXISTS (select * from rfp_data_std_room d1 WHERE d1.flag_no=f1.flag_no and d1.group_no=f1.group_no AND d1.group_element_no=f1.group_element_no AND d1.field_no=f1.field_no AND d1.room=d2.room)";

            var oConn = oProject.Connection;
            var oQ  = new SQLQuery(oConn,cSQL,null);

            lSuccess = oQ.Success;
            oQ.Close();
        } 
        // The single & always runs base.AfterImport, even when the SQL failed. The && then skips
        // SetCurrentId unless both succeeded.
        return base.AfterImport() & lSuccess && SetCurrentId("room_id_seq");
    }

    /// <summary>
    /// The BeforeImport method.
    /// </summary>
    /// <returns>The value of the operation.</returns>
    public override bool BeforeImport(params __Usual[] args) {
        // If the sequence cannot be read, this returns false; otherwise the value is kept in
        // nCurrentId for AfterImport.
        return ReadCurrentId("room_id_seq");
    }

    /// <summary>
    /// The HandleSheetWasRead method.
    /// </summary>
    protected override void HandleSheetWasRead() {
        // Reapplies the mandatory code or name status once a sheet is read, using the combobox's
        // current item.
        SelectedRoomOptionChanged(((ComboBox)oRoomOptions.Control).CurrentItem);
    }
    
    /// <summary>
    /// Include fixed column numbers for standard room code and standard room name
    /// In case of limited room rights only include standard room note field
    /// </summary>
    /// <returns>The attributes.</returns>
    public override __Array BuildImportAttributes(params __Usual[] args) {
        var aAttributes = new __Array();
        aAttributes = new StandardRoomAttributeBuilder(oProject).ImportAttribs();
        // This flag decides between the two branches below.
        lHasLimitedRoomRights = oProject.User.RoomRights== PermissionLevel.Write;
									 
        // With limited rights, only the note attribute stays among the builder's attributes, and
        // every other one, dynamic ones included, is dropped. Code and name move into
        // aCustomAttributes so they can still be mapped for matching.
        if (lHasLimitedRoomRights) {
            var aNewAttributes = new __Array();

            // ALen and the loop are 1-based, so the array is indexed with i-1.
            for (var i=1;i<=ALen(aAttributes);i++) {
                if (IsInstanceOfUsual(aAttributes[i-1],nameof(SimpleImportAttribute))) {
                    var oAttribute = (SimpleImportAttribute)aAttributes[i-1];
                    if (oAttribute.AssignSymbol == _name) {
                        oRoomNameAttribute = oAttribute;
                    } else if (oAttribute.AssignSymbol == _roomfunctionnumber) {
                        oRoomCodeAttribute = oAttribute;
                    } else if (oAttribute.AssignSymbol == _note) {
                        oNoteAttribute = oAttribute;
                        AAdd(aNewAttributes,oAttribute);
                    }
                }
            }
            aAttributes = aNewAttributes;
            aCustomAttributes = new __Array(new __Usual[] {oRoomCodeAttribute,oRoomNameAttribute});
        } else {
            // With full rights, only the code and name attribute references are captured. The
            // builder's list stays intact, and aCustomAttributes is not changed here.
            for (var i=1;i<=ALen(aAttributes);i++) {
                if (IsInstanceOfUsual(aAttributes[i-1],nameof(SimpleImportAttribute))) {
                    var oAttribute = (SimpleImportAttribute)aAttributes[i-1];
                    if (oAttribute.AssignSymbol == _name) {
                        oRoomNameAttribute = oAttribute;
                    } else if (oAttribute.AssignSymbol == _roomfunctionnumber) {
                        oRoomCodeAttribute = oAttribute;
                    }
                }
            }
        }
        oWindowCache = oProject.RFPWindowCache;
        oFieldDataManager = new StdRFPFieldDataManager(oProject);
        cDynDataName = Language.GetLang("LANG_RFP");
        // Custom attributes come first in the merged result.
        return ArrayMerge(aCustomAttributes,aAttributes);
    }

    /// <summary>
    /// The ImportRow method.
    /// </summary>
    /// <param name="aRowData">The aRowData.</param>
    /// <param name="aAttributes">The aAttributes.</param>
    /// <returns>The value of the operation.</returns>
    public override bool ImportRow(__Array aRowData,__Array aAttributes) {
        var cCode = "";
        var cName = "";
        StandardRoom oTempRoom;
        oLogger.CurrentRowAffected = false;
        // cName holds the identifier from either the code column or the name column, depending on
        // the chosen option.
        if (cSelectedRoomIDOption == OPTION_ROOM_CODE) {
            cName = FromExcelToString(aRowData[oRoomCodeAttribute.DataColInRow-1]);
        } else if (cSelectedRoomIDOption == OPTION_ROOM_NAME) {
            cName = FromExcelToString(aRowData[oRoomNameAttribute.DataColInRow-1]);
        }
        // Rows with no identifier are skipped without error, and the import continues.
        if (Empty(cName)) {
            return true;
        }
        // Ambiguous keys are checked before the lookup, so a row matching several rooms is logged
        // and skipped rather than updating an arbitrary one.
        if (oDuplicateRooms.ContainsKey(cName)) {
            oLogger.LogErr(String.Format(Language.GetLang("LANG_MORE_THAN_ONE_STANDARD_ROOM_HAS"),cSelectedRoomIDOption,cName));
            return true;
        }
        // A row whose identifier matches no room is logged and skipped. Returning true keeps the
        // import going.
        if (oAllRoomsByKey.ContainsKey(cName)) {
            oTempRoom = oAllRoomsByKey[cName];
        } else {
            oLogger.LogErr(String.Format(Language.GetLang("LANG_COULD_NOT_FIND_A_STANDARD_ROOM_WITH"),cSelectedRoomIDOption,cName));
            return true;
        }
        // When matching by code, this writes back the same code. When matching by name, it lets
        // the sheet change the room's code.
        if (oRoomCodeAttribute.IncludeInImport) {
            cCode = FromExcelToString(aRowData[oRoomCodeAttribute.DataColInRow-1]);
            oTempRoom.RoomFunctionNumber = cCode;
        }
        // When any dynamic attribute is present, the field data manager is bound to this room and
        // the room gets one save before the first dynamic attribute.
        var lHasDynAttribs = aAttributes.Any((o)=>IsInstanceOfUsual(o,nameof(DynamicImportAttribute)));
        var changedRoom = false;
        var lDoSaveField = false;
        if (lHasDynAttribs) {
            lDoSaveField = true;
            changedRoom = true;
            oFieldDataManager.Item = oTempRoom;
 
        }
        for (var i=1;i<=ALen(aAttributes);i++) {
            var oImportAttrib = (ImportAttribute) aAttributes[i-1];
            // The code attribute was already handled above. The name attribute is skipped only
            // when it is the identifier, so matching by code still lets names be updated.
            if (oImportAttrib != oRoomCodeAttribute) {
                if (cSelectedRoomIDOption!=OPTION_ROOM_NAME || oImportAttrib != oRoomNameAttribute) { 
                    //Force a save of fields before any dynamic import attributes are processed
                    if (lDoSaveField && IsInstanceOfUsual(oImportAttrib,nameof(DynamicImportAttribute))) {
                        // Clearing the flag limits this extra save to one per row.
                        lDoSaveField = false;
                     
                        if (!oTempRoom.Save()) {
                            oLogger.LogErr(Language.GetLang("LANG_ERROR_SAVING_ROOM"));
                            return false;
                        }
                    }
                    // Any attribute that fails to import aborts with false after logging the
                    // attribute and room names.
                    if (!oImportAttrib.ImportData(oTempRoom,aRowData)) {
                        oLogger.LogErr(String.Format(Language.GetLang("LANG_COULD_NOT_IMPORT_ATTRIBUTE_FOR_STANDARD_ROOM"),oImportAttrib.Name,oTempRoom.Name));
                        return false;
                    }
                }
            }
        }
        // This replaces the true set for dynamic attributes, so only the room's own HasChanged
        // counts here.
        changedRoom = oTempRoom.HasChanged;
        var lSavedRoom = oTempRoom.Save();
        if (!lSavedRoom) {
            oLogger.LogErr(Language.GetLang("LANG_ERROR_SAVING_ROOM"));
            return false;
        }

        // A Changed field save marks the row affected, and Error aborts the row. Any other result
        // leaves the row state as it was.
        if (lHasDynAttribs) {
            var lSavedField = oFieldDataManager.SaveOptimized();

            if (lSavedField==SaveResult.Changed) {
                oLogger.CurrentRowAffected = true;
            } else if (lSavedField==SaveResult.Error) {
                oLogger.LogErr(Language.GetLang("LANG_ERROR_SAVING_FIELD"));
                return false;
            }
        }

        var oMgr = oProject.RoomPreferencesManager;
        var cLocalRoomName = oTempRoom.Name;
        // AScanExact returns 0 when the name is absent, so each room name is added to the room
        // preferences list at most once.
        if (AScanExact(oMgr.RoomNames, cLocalRoomName) == 0) {
            oMgr.AddRoomName(cLocalRoomName);
        }
        // The updated-rows count rises by one when either the room or its field data changed. The
        // cast works because CreateMsgLogger builds an ImportAndUpdateMsgLogger.
        if (changedRoom || oLogger.CurrentRowAffected) {
            ((ImportAndUpdateMsgLogger)oLogger).IncreaseUpdatedRows(1);
        }
   
        return true;
    }

    /// <summary>
    /// The ListBoxSelect method.
    /// </summary>
    /// <param name="oControlEvent">The oControlEvent.</param>
    /// <returns>The value of the operation.</returns>
    public override __Usual ListBoxSelect(params __Usual[] args) {
		#pragma warning disable 219
		var oControlEvent = (args != null ? args.Length : 0)<1? __Usual._NIL: args[0];
		#pragma warning restore 219
		string cSelectedOption = "";
        base.ListBoxSelect(oControlEvent);

        // Only changes on the room option combobox update the mandatory status; other list events
        // are handled by the base class alone.
        if (((ControlEvent)oControlEvent).Control== oRoomOptions.Control) {
            cSelectedOption = ((ComboBox)oRoomOptions.Control).CurrentItem;
            SelectedRoomOptionChanged(cSelectedOption);
        }
        return __Usual._NIL;
    }
	
	//Sets the mandatory status of the room code and room name attributes depending on chosen item in oRoomOptions
	private void SelectedRoomOptionChanged(string cSelectedOption) {
		// The two labels differ, so exactly one of the code and name attributes is mandatory for
		// either option. Any other text clears both.
		base.SetMandatoryAttributeStatus(OPTION_ROOM_CODE,cSelectedOption == OPTION_ROOM_CODE,false);
		base.SetMandatoryAttributeStatus(OPTION_ROOM_NAME,cSelectedOption == OPTION_ROOM_NAME,false);
	}

    /// <summary>
    /// The NotifyImportDone method.
    /// </summary>
    /// <param name="lCommitted">The lCommitted.</param>
    public override void NotifyImportDone(bool lCommitted) {
    }

    /// <summary>
    /// The CreateMsgLogger method.
    /// </summary>
    /// <returns>The value of the operation.</returns>
    protected override MsgLoggerShowsMessagesBase CreateMsgLogger() {
        return new ImportAndUpdateMsgLogger(Language.GetLang("LANG_STANDARD_ROOMS_WAS_IMPORTED_OR_UPDATED"));
    }

    /// <summary>
    /// The InitializeAttributes method.
    /// </summary>
    protected override void InitializeAttributes(params __Usual[] args) {
    }

    /// <summary>
    /// Method to check if its a number
    /// </summary>
    /// <param name="cCode"></param>
    /// <returns></returns>
    private bool IsNumber(string cCode) {
        try {
            // Text that Convert.ToUInt32 parses counts as a number, for example "042" gives true.
            // Text that raises FormatException, such as "A12", gives false.
            Convert.ToUInt32(cCode);
            return true;
        }catch (FormatException) {
        }
        return false;
    }

    /// <summary>
    /// Check if a room func ID already exists in project
    /// </summary>
    /// <param name="cRoomFuncNo">Room Func ID to check for</param>
    /// <returns>Boolean true/false if room func id exists</returns>
    private bool IsStandardRoomExists(string cRoomFuncNo) {
        // Walks every stored room and compares its function number, rather than looking up the
        // dictionary key.
        var enumerator = (IDictionaryEnumerator)oAllRoomsByCode.GetEnumerator();
        while (enumerator.MoveNext()) {
	        var oRoom  = (StandardRoom)enumerator.Value;
	        if (oRoom.RoomFunctionNumber == cRoomFuncNo) 
                return true;
	    }
        return false;
    }

    /// <summary>
    /// The LoadRoomMaps method.
    /// </summary>
    private void LoadRoomMaps(params __Usual[] args) {
        //Initialize Maps
        oAllRoomsByCode = new Dictionary<string, StandardRoom>(); 
        oAllRoomsByKey = new Dictionary<string, StandardRoom>(); 
        oDuplicateRooms = new Dictionary<string, StandardRoom>();

        var lByCode = false;
        var lByName = false; 
        // An empty or unknown option falls back to matching by code.
        if (cSelectedRoomIDOption == OPTION_ROOM_CODE) {
            lByCode = true;
        } else if (cSelectedRoomIDOption == OPTION_ROOM_NAME) {
            lByName = true;
        } else {
            lByCode = true;
        }

        var cSQL = "";
        // Ordering by room_func_no decides which room is kept first in each map when keys repeat.
        cSQL = "SELECT * FROM standard_room s ORDER BY room_func_no";
        var oSQL = new SQLQuery(oProject.Connection,cSQL,null,false);
        // On query failure the maps stay empty, so ImportRow will log every row as not found.
        if (!oSQL.Success) {
            oSQL.Close();
            return;
        }

        while (!oSQL.EOF) {
            // Each room is loaded by its id through the StandardRoom constructor.
            var nId = FromDBToInt(oSQL.FieldGetByName("id"));
            var oRoom = new StandardRoom(nId,oProject);

            var cRoomFuncId = oRoom.RoomFunctionNumber;
            string cKey = "";
            if (lByCode) {
                cKey = cRoomFuncId;
            } else if (lByName) {
                cKey = oRoom.Name;
            }
            // Example: if three rooms share the name "Office" while matching by name, the first
            // stays in oAllRoomsByKey and "Office" is added to oDuplicateRooms once.
            if (oAllRoomsByKey.ContainsKey(cKey)) {
                if (!oDuplicateRooms.ContainsKey(cKey)) {
                    oDuplicateRooms.Add(cKey,oRoom);
                }
            } else {
                oAllRoomsByKey.Add(cKey,oRoom);
            }

            // Filled by function number whatever option is chosen, so IsStandardRoomExists can
            // look up by code.
            if (!oAllRoomsByCode.ContainsKey(cRoomFuncId)) {
                oAllRoomsByCode.Add(cRoomFuncId,oRoom);
            }
            oSQL.Skip(1);
        }
        oSQL.Close();
    }

    /// <summary>
    /// The ReadCurrentId method.
    /// </summary>
    /// <param name="cSequenceName">The cSequenceName.</param>
    /// <returns>The value of the operation.</returns>
	private bool ReadCurrentId(string cSequenceName) {
		// nextval advances the named sequence and returns its new value.
		var oSQL = new SQLQuery(oProject.Connection,"SELECT nextval(?)",new __Array(new __Usual[] {cSequenceName}));
		if(!oSQL.Success) {
			oSQL.Close();
			return false;
		}
		// The value in the first column is stored for SetCurrentId.
		nCurrentId = (Int32)oSQL.FieldGet(1);
		oSQL.Close();
		return true;
    }

    /// <summary>
    /// The SetCurrentId method.
    /// </summary>
    /// <param name="cSequenceName">The cSequenceName.</param>
    /// <returns>The value of the operation.</returns>
	private bool SetCurrentId(string cSequenceName) {
		// Sets the sequence to nCurrentId, the value read in BeforeImport.
		var oSQL = new SQLQuery(oProject.Connection,"SELECT setval(?,?)",new __Array(new __Usual[] {cSequenceName,nCurrentId}));
		if(!oSQL.Success) {
			oSQL.Close();
			return false;
		}
		oSQL.Close();
		return true;
    }

    /// <summary>
    /// The _ValidateImportAttributes method.
    /// </summary>
    /// <param name="aAttribs">The aAttribs.</param>
    /// <returns>The value of the operation.</returns>
    public override bool _ValidateImportAttributes(__Array aAttribs) {
        var lDoContinue = false;
        var cSelectedOption = "";

        // The base result is returned at the end, but an invalid option returns false before the
        // room maps are loaded.
        lDoContinue = base._ValidateImportAttributes(aAttribs);

        cSelectedOption = ((ComboBox)oRoomOptions.Control).CurrentItem;
        if (cSelectedOption == OPTION_ROOM_CODE || cSelectedOption == OPTION_ROOM_NAME) {
            cSelectedRoomIDOption = cSelectedOption;
        } else {
            oLogger.LogErr("Invalid room identification option selected: '" +cSelectedOption +"'");
            return false;
        }

        // Reloads the maps on every validation, so they follow the current database and the newly
        // chosen identifier.
        LoadRoomMaps();

        return lDoContinue;
    }
}
