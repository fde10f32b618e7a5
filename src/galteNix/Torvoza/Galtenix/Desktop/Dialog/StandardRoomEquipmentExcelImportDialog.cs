/*
 * Imports standard-room equipment occurrences from an Excel sheet, and can also update existing
 * ones, as overrides of ExcelUpdaterDialog. AddExtraSettings adds four dropdowns: import mode,
 * room key, article key and an optional fixed equipment list. BuildImportAttributes defines the
 * selectable columns and keeps references to the ones the row logic reads itself.
 * _ValidateImportAttributes must run before any row is imported: it turns the dropdown choices
 * into the lImport, lUpdate and lUseRoomNameAsKey flags and loads the room, article and category
 * lookup tables from the database. ImportRow then resolves room, article and equipment list for
 * one row, finds or creates a single occurrence, copies the other columns into it and saves it,
 * while occurrences per room are cached lazily for the run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using System.Linq;
using galteNix;

namespace Torvoza.Galtenix.Desktop.Dialog
{
    /// <summary>
    /// Focus, GetHandle, GetCaption and DialogClosingEvent satisfy IVulcanDialog, so holders of the
    /// dialog can focus it, get its window handle and caption, and learn how it closed.
    /// </summary>
    public class StandardRoomEquipmentExcelImportDialog : ExcelUpdaterDialog, IVulcanDialog
    {
        // Dropdown boxes
        private string OPTION_IMPORT;
        /// <summary>
        /// The option labels are localized once in the constructor and serve as both display text
        /// and value of each dropdown item. ImportRow, ListBoxSelect and the validation compare the
        /// combo's CurrentItem against them. Several also equal the names given to attributes in
        /// BuildImportAttributes, which lets the change handlers address those attributes by option
        /// label.
        /// </summary>
        private string OPTION_IMPORT_AND_UPDATE;
        private string OPTION_UPDATE;

        private string OPTION_ROOM_CODE;
        private string OPTION_ROOM_NAME;

        private string OPTION_ARTICLE_BIM_ID;
        private string OPTION_ARTICLE_NAME;
        private string OPTION_ARTICLE_NUMBER;

        // Other constants	
        private string OCCURRENCE_ID;

        // GUI Elements
        private GUIElementComboBox oArticleOptions;
        /// <summary>
        /// The combo boxes are created in AddExtraSettings, and their Control members are compared
        /// in ListBoxSelect to tell which dropdown raised a selection event.
        /// </summary>
        private GUIElementComboBox oEquipmentListOptions;
        private GUIElementComboBox oImportOptions;
        private GUIElementComboBox oRoomOptions;

        // Static attributes
        private SimpleImportAttribute oRoomCodeAttribute;
        private SimpleImportAttribute oRoomNameAttribute;

        /// <summary>
        /// These references are assigned in BuildImportAttributes. ImportRow reads their columns
        /// directly through DataColInRow, and SkipImportAttribute keeps most of them out of the
        /// generic copy loop.
        /// </summary>
        private SimpleImportAttribute oArticleBIMIDAttribute;
        private SimpleImportAttribute oArticleNameAttribute;
        private SimpleImportAttribute oArticleNumberAttribute;
        private SimpleImportAttribute oArticleQuantityAttribute;
        private SimpleImportAttribute oOccurrencePriorityAttribute;

        /// <summary>
        /// Mandatory only while the equipment-list dropdown is empty;
        /// SelectedEquipmentListOptionChanged toggles this and disables the column once a fixed
        /// list is chosen.
        /// </summary>
        private SimpleImportAttribute oEquipmentListAttribute;

        /// <summary>
        /// Column holding the occurrence ID, called quantity id in the row logic; it is read only
        /// when its checkbox is ticked at validation time (lQuantityIdIncluded).
        /// </summary>
        private SimpleImportAttribute oQuantityIdAttribute;
        private SimpleImportAttribute oEquipmentListCategoryAttribute;

        // Mappings from article id (number, name or BIM id) to article instance
        private Dictionary<string, Article> oAllArticles;
        /// <summary>
        /// Only key presence matters here. It holds the second article found for a key, and
        /// ImportRow rejects any row whose key appears in it.
        /// </summary>
        private Dictionary<string, Article> oDuplicateArticles;

        // Mappings from room id (name or code) to room instance
        private Dictionary<string, StandardRoom> oAllRooms;
        /// <summary>
        /// Same scheme as the article maps. Keys are room names or room codes depending on
        /// lUseRoomNameAsKey when LoadRoomMaps ran.
        /// </summary>
        private Dictionary<string, StandardRoom> oDuplicateRooms;

        /// <summary>
        /// Cache of each room's occurrences keyed by room ID, filled on first use by the
        /// four-argument FindOccurrence and recreated at each validation. Occurrences created later
        /// in the run are not added to these lists by this code.
        /// </summary>
        private Dictionary<int, List<StandardRoomArticleOccurrence>> oRoomTemplateOccurrences;
        /// <summary>
        /// Set together in _ValidateImportAttributes: import-only gives true/false,
        /// import-and-update gives true/true, and update-only gives false/true.
        /// </summary>
        private bool lImport;                       // should we import new items? import-option checked?
        private bool lUpdate;                       // should items be updated? update-option checked?
        private bool lUseRoomNameAsKey;             // should rooms be identified by name instead of code?

        /// <summary>
        /// These hold the current dropdown texts. ListBoxSelect updates them on each selection, and
        /// AddExtraSettings sets the defaults. An empty cSelectedEquipmentListOption means the
        /// equipment list is read per row from its column.
        /// </summary>
        private string cSelectedArticleIDOption;
        private string cSelectedEquipmentListOption;
        private string cSelectedImportOption;       // selected value in the import option dropdown
        private string cSelectedRoomIDOption;       // selected value in the match-columns-to option dropdown

        // Keep track of rows in Excel with same Occurrence id
        private Dictionary<string, string> oHandledOccurrences;
        /// <summary>
        /// Categories are loaded for all equipment lists and filtered by list id in
        /// FindEquipmentListCategory.
        /// </summary>
        private bool lQuantityIdIncluded;
        private List<EquipmentListCategory> oEquipmentListCategories;

        /// <summary>
        /// Event to use when another class wants to be notified when 
        /// this dialog closes.
        /// </summary>
        private EventHandler<int> eDialogClosingEvent;
        /// <summary>
        /// The subscriber receives this dialog and the integer form of the first EndDialog
        /// argument.
        /// </summary>
        public virtual EventHandler<int> DialogClosingEvent
        {
            get { return eDialogClosingEvent; }
            set { eDialogClosingEvent = value; }
        }

        public virtual void Focus()
        {
            SetFocus();
        }

        public virtual IntPtr GetHandle()
        {
            return (IntPtr)Handle();
        }

        public virtual string GetCaption()
        {
            return Caption;
        }

        /// <summary>
        /// Takes the first argument, or NIL when none is passed, as the result. It raises
        /// DialogClosingEvent with that value cast to int before the base EndDialog runs, so
        /// subscribers see the result before the dialog finishes closing.
        /// </summary>
        public override XSharp.__Usual EndDialog(params XSharp.__Usual[] a)
        {
            XSharp.__Usual nResult = (a != null && a.Length >= 1 ? a[0] : XSharp.__Usual._NIL);
            int l = (int)nResult;
            // Raise event so that other classes can know when this dialog has closed, and with what return-value
            if (eDialogClosingEvent != null)
            {
                eDialogClosingEvent(this, l);
            }
            return base.EndDialog(new XSharp.__Usual[] { nResult });
        }

        public StandardRoomEquipmentExcelImportDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject, true)
        {
            // All option strings must be filled before AddExtraSettings and BuildImportAttributes
            // run, because those methods use them as item values and attribute names.
            OPTION_IMPORT = Language.GetLang("LANG_IMPORT_NEW");
            OPTION_IMPORT_AND_UPDATE = Language.GetLang("LANG_IMPORT_NEW_AND_UPDATE_EXISTING");
            OPTION_UPDATE = Language.GetLang("LANG_UPDATE_EXISTING");
            OPTION_ROOM_CODE = Language.GetLang("LANG_CODE");
            OPTION_ROOM_NAME = Language.GetLang("LANG_ROOMNAME");
            OPTION_ARTICLE_BIM_ID = Language.GetLang("LANG_BIM_ID");
            OPTION_ARTICLE_NAME = Language.GetLang("LANG_ARTICLE_NAME");
            OPTION_ARTICLE_NUMBER = Language.GetLang("LANG_ARTICLE_NO");
            OCCURRENCE_ID = Language.GetLang("LANG_OCCURRENCE_ID");
            // The fields are not yet set when the constructor runs, so this gives "" before the
            // change handlers compare them.
            cSelectedArticleIDOption = cSelectedArticleIDOption ?? "";
            cSelectedEquipmentListOption = cSelectedEquipmentListOption ?? "";
            cSelectedImportOption = cSelectedImportOption ?? "";
            cSelectedRoomIDOption = cSelectedRoomIDOption ?? "";
            // Should never hide any attributes on form
            lEnableMatchedFields = true;
            // The dialog caption is also what GetCaption returns through IVulcanDialog.
            Caption = Language.GetLang("LANG_IMPORT_OR_UPDATE_STANDARD_ROOM_EQUIPMENT_FROM_EXCEL");
        }

        public override void DrawControls()
        {
            // The attribute controls exist only once drawn (VulcanDialogService draws after construction).
            base.DrawControls();
            // OCCURRENCE_ID is the same localized text used to name the quantity-id attribute in
            // BuildImportAttributes, so this finds that attribute's checkbox and text field. Both
            // get a tooltip because updating by quantity id needs this column.
            ExcelImportAttribute oOccurenceAttr = GetExcelImportAttribute(OCCURRENCE_ID);
            oOccurenceAttr.CheckBox.ToolTipText = Language.GetLang("LANG_MUST_PROVIDE_QUANTITY_ID_TO_UPDATE");
            oOccurenceAttr.TextField.ToolTipText = Language.GetLang("LANG_MUST_PROVIDE_QUANTITY_ID_TO_UPDATE");
            // Call changed methods to enable/disable controls based on combobox options
            SelectedImportOptionChanged(cSelectedImportOption);
            SelectedRoomOptionChanged(cSelectedRoomIDOption);
            SelectedArticleOptionChanged(cSelectedArticleIDOption);
        }

        /// <summary>
        /// Also sets the default selections for import mode (import and update), room key (code)
        /// and article key (number). Those fields drive DrawControls' first call to the change
        /// handlers and the later validation.
        /// </summary>
        public override void AddExtraSettings(DynamicGUIDrawer oDrawer)
        {
            // Define a default import option
            cSelectedImportOption = OPTION_IMPORT_AND_UPDATE;
            cSelectedRoomIDOption = OPTION_ROOM_CODE;
            cSelectedArticleIDOption = OPTION_ARTICLE_NUMBER;
            XSharp.__Array aImportOptions = new XSharp.__Array();
            // Each item is a pair of identical texts, so the value read back as CurrentItem can be
            // compared directly with the OPTION_ constants.
            XSharp.RT.Functions.AAdd(aImportOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_IMPORT_AND_UPDATE, OPTION_IMPORT_AND_UPDATE }));
            XSharp.RT.Functions.AAdd(aImportOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_IMPORT, OPTION_IMPORT }));
            XSharp.RT.Functions.AAdd(aImportOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_UPDATE, OPTION_UPDATE }));
            oImportOptions = new GUIElementComboBox(new XSharp.__Usual[]
            {
                aImportOptions,
                4,
                new XSharp.__Usual(new VO.Dimension(210, 20)),
                "",
                false
            });
            // DefaultVal preselects the default chosen just above; the other combos follow the
            // same pattern.
            oImportOptions.DefaultVal = cSelectedImportOption;
            oDrawer.Add(new XSharp.__Usual[]
            {
                Language.GetLang("LANG_IMPORT_OPTIONS"),
                new XSharp.__Usual(oImportOptions)
            });
            // Should room entities be identified by code or name	
            XSharp.__Array aRoomOptions = new XSharp.__Array();
            XSharp.RT.Functions.AAdd(aRoomOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_ROOM_CODE, OPTION_ROOM_CODE }));
            XSharp.RT.Functions.AAdd(aRoomOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_ROOM_NAME, OPTION_ROOM_NAME }));
            oRoomOptions = new GUIElementComboBox(new XSharp.__Usual[]
            {
                aRoomOptions,
                4,
                new XSharp.__Usual(new VO.Dimension(210, 20)),
                "",
                false
            });
            oRoomOptions.DefaultVal = cSelectedRoomIDOption;
            oDrawer.Add(new XSharp.__Usual[]
            {
                Language.GetLang("LANG_IDENTIFICATION_OPTION_FOR_ROOM"),
                new XSharp.__Usual(oRoomOptions)
            });
            // Should article entities be identified by name or number
            XSharp.__Array aArticleOptions = new XSharp.__Array();
            XSharp.RT.Functions.AAdd(aArticleOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_NUMBER, OPTION_ARTICLE_NUMBER }));
            XSharp.RT.Functions.AAdd(aArticleOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_NAME, OPTION_ARTICLE_NAME }));
            XSharp.RT.Functions.AAdd(aArticleOptions, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_BIM_ID, OPTION_ARTICLE_BIM_ID }));
            oArticleOptions = new GUIElementComboBox(new XSharp.__Usual[]
            {
                aArticleOptions,
                4,
                new XSharp.__Usual(new VO.Dimension(210, 20)),
                "",
                false
            });
            oArticleOptions.DefaultVal = cSelectedArticleIDOption;
            oDrawer.Add(new XSharp.__Usual[]
            {
                Language.GetLang("LANG_IDENTIFICATION_OPTION_FOR_ARTICLE"),
                new XSharp.__Usual(oArticleOptions)
            });
            // Default is no preselection
            XSharp.__Array aEquipmentListOptions = new XSharp.__Array(new XSharp.__Usual[] { string.Empty });
            // The leading empty entry means that no fixed list is chosen, in which case ImportRow
            // looks up the list named in each row's equipment-list column. The remaining entries
            // are the project's equipment list type names, matched later with
            // EquipmentListTypeByName.
            foreach (global::Domain.EquipmentListType oEquipmentListType in oProject.RoomPreferencesManager.EquipmentListTypes)
            {
                XSharp.RT.Functions.AAdd(aEquipmentListOptions, oEquipmentListType.Name);
            }
            oEquipmentListOptions = new GUIElementComboBox(new XSharp.__Usual[]
            {
                aEquipmentListOptions,
                4,
                new XSharp.__Usual(new VO.Dimension(210, 20)),
                "",
                false
            });
            // Starting empty makes the equipment-list column mandatory until the user picks a
            // list.
            oEquipmentListOptions.DefaultVal = string.Empty;
            oDrawer.Add(new XSharp.__Usual[]
            {
                Language.GetLang("LANG_EQUIPMENT_LIST"),
                new XSharp.__Usual(oEquipmentListOptions)
            });
        }

        /// <summary>
        /// Builds the list of columns the user can map, in display order. Every attribute starts
        /// optional except the equipment list; the change handlers later switch room, article and
        /// equipment-list attributes between mandatory and optional. Attributes without a stored
        /// reference, such as quantity, priority, owner and comment, are written only through the
        /// generic ImportData loop in ImportRow.
        /// </summary>
        public override XSharp.__Array BuildImportAttributes(params XSharp.__Usual[] a)
        {
            XSharp.__Array aAttrs = new XSharp.__Array();
            // Lists all available fields as attributes that a user may choose from (dropdown)
            SimpleImportAttribute oAttr;
            // Named with LANG_OCCURRENCE_ID, the same text as OCCURRENCE_ID. DrawControls and
            // _ValidateImportAttributes use that name to reach this attribute's controls.
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_OCCURRENCE_ID"), Occurrence_Schema.ID, "IP", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oQuantityIdAttribute = oAttr;
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_CODE"), StandardRoom_Schema.Code, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oRoomCodeAttribute = oAttr;
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_ROOMNAME"), StandardRoom_Schema.Name, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oRoomNameAttribute = oAttr;
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_ARTICLE_NO"), Article_Schema.ArticleNumber, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oArticleNumberAttribute = oAttr;
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_ARTICLE_NAME"), Article_Schema.Name, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oArticleNameAttribute = oAttr;
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_BIM_ID"), Article_Schema.BimID, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oArticleBIMIDAttribute = oAttr;
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_QUANTITY"), Occurrence_Schema.Quantity, "IP", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oArticleQuantityAttribute = oAttr;
            // AClone works on a copy, so the project's ArticlePriorities array is left as it is.
            // Each row is replaced by its second element: a row {x, y} becomes y. The result is
            // the list of allowed values for the priority attribute.
            XSharp.__Array aPriorities = XSharp.RT.Functions.AClone(oProject.ArticlePriorities);
            // Keep only the second column of each priority row
            for (uint n = 1; n <= XSharp.RT.Functions.ALen(aPriorities); n++)
            {
                // The loop counter is 1-based as in X# array functions, while the indexer here is
                // 0-based, hence n - 1.
                aPriorities[(int)n - 1] = ((XSharp.__Array)aPriorities[(int)n - 1])[1];
            }
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_PRIORITY"), Occurrence_Schema.Priority, "SO", oProject, aPriorities);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oOccurrencePriorityAttribute = oAttr;
            // Same reduction as for priorities, but each owner row keeps its first element: a row
            // {x, y} becomes x.
            XSharp.__Array aOwners = XSharp.RT.Functions.AClone(oProject.ArticleOwner);
            // Keep only the first column of each owner row
            for (uint n = 1; n <= XSharp.RT.Functions.ALen(aOwners); n++)
            {
                aOwners[(int)n - 1] = ((XSharp.__Array)aOwners[(int)n - 1])[0];
            }
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_OWNER"), Occurrence_Schema.Owner, "SO", oProject, aOwners);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_COMMENT"), Occurrence_Schema.Comment, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            // ImportRow reads this cell itself to find the equipment list, and SkipImportAttribute
            // keeps it out of the copy loop. Its field binding therefore is not used to write the
            // occurrence.
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_EQUIPMENT_LIST"), Occurrence_Schema.Comment, "C", oProject);
            oAttr.IsMandatory = true;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oEquipmentListAttribute = oAttr;
            // Read as a category name and turned into an id in ImportRow, which writes the id
            // after the copy loop; this attribute is also excluded from ImportData.
            oAttr = new SimpleImportAttribute(Language.GetLang("LANG_EQUIPMENT_CATEGORY"), Occurrence_Schema.EquipmentListCategoryID, "C", oProject);
            oAttr.IsMandatory = false;
            XSharp.RT.Functions.AAdd(aAttrs, new XSharp.__Usual(oAttr));
            oEquipmentListCategoryAttribute = oAttr;
            return aAttrs;
        }

        /// <summary>
        /// Handles one Excel row. Problems that concern only this row are logged and return true.
        /// False is returned only for an unknown room or article option, or when an attribute
        /// cannot be copied into the occurrence. The method resolves the quantity id, room, article
        /// and equipment list, checks responsibility and category, then picks or creates the
        /// occurrence before copying, saving and counting.
        /// </summary>
        public override bool ImportRow(XSharp.__Array aRowData, XSharp.__Array aAttributes)
        {
            Article oArticle;
            StandardRoom oStandardRoom;
            string cUniqueKey;
            string cArticleId;
            int nQuantityId;
            StandardRoomArticleOccurrence oOccurrence;
            XSharp.__Array aOccurrences;
            bool lNewOccurrence = true;
            bool lChanged;
            int nEquipmentListCategoryID = 0;
            string cEquipmentListCategory = "";
            string cOccurrenceMapKey;
            uint i;
            uint c;
            ImportAttribute oImportAttribute;
            global::Domain.EquipmentListType oEquipmentList;
            string cEquipmentListName;
            // Reset per row so that only ImportData calls for this row can mark it as affected,
            // which feeds the updated-rows count at the end.
            oLogger.CurrentRowAffected = false;
            if (lQuantityIdIncluded)
            {
                // DataColInRow is 1-based while aRowData is indexed from 0, hence the - 1; the
                // same pattern is used for every direct cell read below.
                nQuantityId = Library_XSharp.Functions.FromExcelToInt(aRowData[oQuantityIdAttribute.DataColInRow - 1]);
                // Only negative values are rejected. Zero is treated like an excluded column,
                // meaning no quantity id, so a row with 0 can create or match an occurrence by
                // room and article alone.
                if (nQuantityId < 0)
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_QUANTITY_ID_IS_INVALID"), nQuantityId));
                    return true;
                }
            }
            else
            {
                nQuantityId = 0;
            }
            // --- Identify room
            if (cSelectedRoomIDOption == OPTION_ROOM_CODE)
            {
                cUniqueKey = Library_XSharp.Functions.FromExcelToString(aRowData[oRoomCodeAttribute.DataColInRow - 1]);
            }
            else
            {
                if (cSelectedRoomIDOption == OPTION_ROOM_NAME)
                {
                    cUniqueKey = Library_XSharp.Functions.FromExcelToString(aRowData[oRoomNameAttribute.DataColInRow - 1]);
                }
                else
                {
                    oLogger.LogErr("Invalid room id option type provided: '" + cSelectedRoomIDOption + "'");
                    return false;
                }
            }
            // For example, a row with a blank room code returns here with no error and no counter
            // change.
            if (XSharp.RT.Functions.Empty(cUniqueKey))
            {
                // Skip rows where room can't be identified,
                // IE. don't report error (missing room id), because we don't know if there was ment to be some data on this row at all.
                return true;
            }
            if (lUseRoomNameAsKey)
            {
                // Check if there is more than one Standard room with this name
                if (oDuplicateRooms.ContainsKey(cUniqueKey))
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_MORE_THAN_ONE_STANDARD_ROOM_HAS"), Language.GetLang("LANG_ROOMNAME"), cUniqueKey));
                    return true;
                }
                // Try to find a standard room with name defined in Excel
                if (oAllRooms.ContainsKey(cUniqueKey))
                {
                    oStandardRoom = oAllRooms[cUniqueKey];
                }
                else
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_COULD_NOT_FIND_A_STANDARD_ROOM_WITH"), Language.GetLang("LANG_ROOMNAME"), cUniqueKey));
                    return true;
                }
            }
            else
            {
                // Check if there is more than one Standard room with this code
                if (oDuplicateRooms.ContainsKey(cUniqueKey))
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_MORE_THAN_ONE_STANDARD_ROOM_HAS"), Language.GetLang("LANG_CODE"), cUniqueKey));
                    // As in the name branch, a duplicate room code skips this row only.
                    return true;
                }
                // Try to find a standard room with code defined in Excel
                if (oAllRooms.ContainsKey(cUniqueKey))
                {
                    oStandardRoom = oAllRooms[cUniqueKey];
                }
                else
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_COULD_NOT_FIND_A_STANDARD_ROOM_WITH"), Language.GetLang("LANG_CODE"), cUniqueKey));
                    return true;
                }
            }
            // --- Identify article
            if (cSelectedArticleIDOption == OPTION_ARTICLE_NUMBER)
            {
                cArticleId = Library_XSharp.Functions.FromExcelToString(aRowData[oArticleNumberAttribute.DataColInRow - 1]);
                // Check if there is more than one Article with this number
                if (oDuplicateArticles.ContainsKey(cArticleId))
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_MORE_THAN_ONE_ARTICLE_HAS"), Language.GetLang("LANG_ARTICLE_NO"), cArticleId));
                    return true;
                }
                // Try to find an article with number defined in Excel
                if (oAllArticles.ContainsKey(cArticleId))
                {
                    oArticle = oAllArticles[cArticleId];
                }
                else
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_COULD_NOT_FIND_AN_ARTICLE_WITH"), Language.GetLang("LANG_ARTICLE_NO"), cArticleId));
                    return true;
                }
            }
            else
            {
                if (cSelectedArticleIDOption == OPTION_ARTICLE_NAME)
                {
                    // Find article using name
                    cArticleId = Library_XSharp.Functions.FromExcelToString(aRowData[oArticleNameAttribute.DataColInRow - 1]);
                }
                else
                {
                    if (cSelectedArticleIDOption == OPTION_ARTICLE_BIM_ID)
                    {
                        cArticleId = Library_XSharp.Functions.FromExcelToString(aRowData[oArticleBIMIDAttribute.DataColInRow - 1]);
                    }
                    else
                    {
                        oLogger.LogErr("Invalid article id option type provided: '" + cSelectedArticleIDOption + "'");
                        return false;
                    }
                }
            }
            // Check if there is more than one Article with this mapping key
            if (oDuplicateArticles.ContainsKey(cArticleId))
            {
                oLogger.LogErr(string.Format(Language.GetLang("LANG_MORE_THAN_ONE_ARTICLE_HAS"), cSelectedArticleIDOption, cArticleId));
                return true;
            }
            // Try to find an article with key defined in Excel
            if (oAllArticles.ContainsKey(cArticleId))
            {
                oArticle = oAllArticles[cArticleId];
            }
            else
            {
                oLogger.LogErr(string.Format(Language.GetLang("LANG_COULD_NOT_FIND_AN_ARTICLE_WITH"), cSelectedArticleIDOption, cArticleId));
                return true;
            }
            // --- Validate quantity id
            if (lQuantityIdIncluded && nQuantityId > 0)
            {
                // For room "R1", article "A-100" and quantity id 7 the key is "R1 A-100 7". A
                // second row with the same three values is rejected, so one occurrence is not
                // updated twice in a run.
                cOccurrenceMapKey = cUniqueKey + " " + cArticleId + " " + XSharp.RT.Functions.AsString(nQuantityId);
                if (oHandledOccurrences.ContainsKey(cOccurrenceMapKey))
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_ROOM_TEMPLATE_OCCURRENCE_WITH_QUANTITY_ID_LISTED_MORE_THAN_ONCE"), cArticleId, cUniqueKey, XSharp.RT.Functions.AsString(nQuantityId)));
                    return true;
                }
                oHandledOccurrences.Add(cOccurrenceMapKey, cOccurrenceMapKey);
            }
            // With no list chosen in the dropdown, each row names its list, and an unknown name
            // rejects the row. Otherwise the chosen list applies to every row.
            if (XSharp.RT.Functions.Empty(cSelectedEquipmentListOption))
            {
                cEquipmentListName = Library_XSharp.Functions.FromExcelToString(aRowData[oEquipmentListAttribute.DataColInRow - 1]);
                oEquipmentList = oProject.RoomPreferencesManager.EquipmentListTypeByName(cEquipmentListName);
                if (oEquipmentList == null)
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_NAME_OF_EQUIPMENT_LIST_IS_INVALID"), cEquipmentListName));
                    return true;
                }
            }
            else
            {
                oEquipmentList = oProject.RoomPreferencesManager.EquipmentListTypeByName(cSelectedEquipmentListOption);
            }
            // When the equipment list defines responsibilities, the article's responsibility must
            // be one of them; a list with no responsibilities accepts any article.
            if (!XSharp.RT.Functions.Empty(oEquipmentList.Responsibilities) && oEquipmentList.Responsibilities.Length > 0 && !oEquipmentList.Responsibilities.Contains(oArticle.Responsibility))
            {
                oLogger.LogErr(string.Format(Language.GetLang("LANG_RESPONSIBILITY_OF_ARTICLE_IS_INVALID"), oArticle.Name));
                return true;
            }
            // Runs only when the category column is included. A blank cell yields id 0, and a name
            // not found among the categories of this equipment list rejects the row. The id is
            // applied after the copy loop.
            if (oEquipmentListCategoryAttribute.IncludeInImport)
            {
                cEquipmentListCategory = Library_XSharp.Functions.FromExcelToString(aRowData[oEquipmentListCategoryAttribute.DataColInRow - 1]);
                if (!XSharp.RT.Functions.Empty(cEquipmentListCategory))
                {
                    cEquipmentListCategory = cEquipmentListCategory.Trim();
                    // Lookup is scoped to the resolved list's Id, so the same category name under
                    // another list does not match.
                    EquipmentListCategory oEquipmentListCategory = FindEquipmentListCategory(oEquipmentList.Id, cEquipmentListCategory);
                    if (oEquipmentListCategory == null)
                    {
                        oLogger.LogErr(string.Format(Language.GetLang("LANG_NAME_OF_EQUIPMENT_LIST_CATEGORY_IS_INVALID"), cEquipmentListCategory));
                        return true;
                    }
                    nEquipmentListCategoryID = oEquipmentListCategory.Id;
                }
                else
                {
                    nEquipmentListCategoryID = 0;
                }
            }
            // Identify an existing article occurrence
            if (lImport && !lUpdate)
            {
                // Not interested in finding an existing occurrence, always create a new occurrence
                oOccurrence = null;
                lNewOccurrence = true;
            }
            else
            {
                // Returns the occurrences of this room, list and article. When nQuantityId > 0,
                // only those whose ID equals it are returned.
                aOccurrences = FindOccurrence(oEquipmentList, oStandardRoom, oArticle, nQuantityId);
                if (XSharp.RT.Functions.ALen(aOccurrences) == 0)
                {
                    // A quantity id is never used to create an occurrence. The second lookup by
                    // room and ID alone only chooses the message. For example, if ID 42 exists in
                    // the room but belongs to another article, the row is rejected as an article
                    // change; otherwise it is reported as not found.
                    if (nQuantityId > 0)
                    {
                        // Since qty. id is specified, we must search for room and article independent
                        oOccurrence = FindOccurrence(oEquipmentList, oStandardRoom, nQuantityId);
                        if (!XSharp.RT.Functions.Empty((object)oOccurrence) && oOccurrence.Article.ID != oArticle.ID)
                        {
                            oLogger.LogErr(string.Format(Language.GetLang("LANG_CHANGING_ARTICLE_IN_OCCURRENCE_IS_NOT_ALLOWED"), nQuantityId, oOccurrence.ArticleNumber, oArticle.ArticleNumber));
                        }
                        else
                        {
                            oLogger.LogErr(string.Format(Language.GetLang("LANG_UNABLE_TO_FIND_OCCURRENCE_TO_UPDATE"), nQuantityId));
                        }
                        return true;
                    }
                    else
                    {
                        // Create new occurrence when allowed
                        if (lImport)
                        {
                            oOccurrence = null;
                            lNewOccurrence = true;
                        }
                        else
                        {
                            oLogger.LogErr(string.Format(Language.GetLang("LANG_UNABLE_TO_FIND_OCCURRENCE_TO_UPDATE"), nQuantityId));
                            return true;
                        }
                    }
                }
                else
                {
                    // Exactly one match is updated. Several matches of the same article in one
                    // room and list cannot be told apart without a quantity id, so the row is
                    // rejected.
                    if (XSharp.RT.Functions.ALen(aOccurrences) == 1)
                    {
                        oOccurrence = (StandardRoomArticleOccurrence)XSharp.__Usual.ToObject(aOccurrences[0]);
                        lNewOccurrence = false;
                    }
                    else
                    {
                        // Found more than one occurrence of the same article for this room; unable to determine what occurrence to update
                        oLogger.LogErr(string.Format(Language.GetLang("LANG_FOUND_MORE_THAN_ONE_OCCURRENCE_OF_ARTICLE_FOR_STANDARD_ROOM"), cArticleId, oEquipmentList.Name, cUniqueKey));
                        return true;
                    }
                }
            }
            if (XSharp.RT.Functions.Empty((object)oOccurrence))
            {
                // Reached with a null occurrence in import mode, either import-only or when
                // nothing matched. CreateOccurrence ties the new occurrence to the room, article
                // and equipment list.
                if (lImport)
                {
                    // Create new occurrence for the found article
                    oOccurrence = (StandardRoomArticleOccurrence)oStandardRoom.CreateOccurrence(oArticle, oStandardRoom, oEquipmentList);
                }
                else
                {
                    // Don't know what occurrence to update
                    return true;
                }
            }
            else
            {
                // Abort if update-attributes not allowed
                if (!lUpdate)
                {
                    return true;
                }
            }
            // Set parameters != null on new occurrence, and update the other
            for (c = XSharp.RT.Functions.ALen(aAttributes), i = 1; i <= c; i++)
            {
                oImportAttribute = (ImportAttribute)XSharp.__Usual.ToObject(aAttributes[(int)i - 1]);
                if (SkipImportAttribute(oImportAttribute))
                {
                    // Skip these attributes as they are dependent on the found/create occurrence or the article
                    continue;
                }
                // A failed attribute stops the row before Save, so a partly filled occurrence is
                // not saved here.
                if (!oImportAttribute.ImportData(oOccurrence, aRowData))
                {
                    oLogger.LogErr(string.Format(Language.GetLang("LANG_COULD_NOT_IMPORT_ATTRIBUTE_FOR_STANDARD_ROOM"), oImportAttribute.Name, oStandardRoom.Name));
                    return false;
                }
            }

            // Written after the copy loop. Because a blank category cell gives 0, an included but
            // empty column sets the occurrence's category id to 0.
            if (oEquipmentListCategoryAttribute.IncludeInImport)
            {
                oOccurrence.EquipmentListCategoryId = nEquipmentListCategoryID;
            }

            // The change state is taken before Save is called. An existing occurrence counts as
            // updated when it changed or when an ImportData call marked the row as affected; an
            // unchanged match is saved but not counted.
            lChanged = oOccurrence.HasChanged;
            if (!oOccurrence.Save())
            {
                // A save failure is logged and returns true, and neither counter is increased for
                // this row.
                this.oLogger.LogErr(Language.GetLang("LANG_ERROR_SAVING_OCCURRENCE"));
                return true;
            }
            else
            {
                if (lNewOccurrence)
                {
                    // New occurrence always has changed state
                    ((ImportAndUpdateMsgLogger)oLogger).IncreaseImportedRows(1);
                }
                else
                {
                    if (lChanged || oLogger.CurrentRowAffected)
                    {
                        ((ImportAndUpdateMsgLogger)oLogger).IncreaseUpdatedRows(1);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Lets the base handle the event first, then finds which of the four combos raised it by
        /// comparing controls. The new text is stored in the matching field before its change
        /// handler runs, so ImportRow and the handlers see the same value.
        /// </summary>
        public override XSharp.__Usual ListBoxSelect(params XSharp.__Usual[] a)
        {
            XSharp.__Usual oControlEvent = (a != null && a.Length >= 1 ? a[0] : XSharp.__Usual._NIL);
            base.ListBoxSelect(new XSharp.__Usual[] { oControlEvent });
            VO.ControlEvent oEvent = (VO.ControlEvent)XSharp.__Usual.ToObject(oControlEvent);
            if (oEvent.Control == oImportOptions.Control)
            {
                cSelectedImportOption = ((VO.ComboBox)oImportOptions.Control).CurrentItem;
                SelectedImportOptionChanged(cSelectedImportOption); // use local var for correct input to method
            }
            else
            {
                if (oEvent.Control == oArticleOptions.Control)
                {
                    cSelectedArticleIDOption = ((VO.ComboBox)oArticleOptions.Control).CurrentItem;
                    SelectedArticleOptionChanged(cSelectedArticleIDOption);
                }
                else
                {
                    if (oEvent.Control == oEquipmentListOptions.Control)
                    {
                        cSelectedEquipmentListOption = ((VO.ComboBox)oEquipmentListOptions.Control).CurrentItem;
                        SelectedEquipmentListOptionChanged(cSelectedEquipmentListOption);
                    }
                    else
                    {
                        if (oEvent.Control == oRoomOptions.Control)
                        {
                            cSelectedRoomIDOption = ((VO.ComboBox)oRoomOptions.Control).CurrentItem;
                            SelectedRoomOptionChanged(cSelectedRoomIDOption);
                        }
                    }
                }
            }
            return XSharp.__Usual._NIL;
        }

        /// <summary>
        /// ImportRow casts oLogger to ImportAndUpdateMsgLogger to count imported and updated rows,
        /// so it needs a logger of this type.
        /// </summary>
        protected override MsgLoggerShowsMessagesBase CreateMsgLogger()
        {
            return new ImportAndUpdateMsgLogger(Language.GetLang("LANG_EQUIPMENT_WAS_IMPORTED_OR_UPDATED"));
        }

        /// <summary>
        /// After a sheet is read, the mandatory and enabled states for the current dropdown choices
        /// are applied again. The import option is taken from the combo's current item rather than
        /// from the stored field.
        /// </summary>
        protected override void HandleSheetWasRead()
        {
            // Refresh the attribute states from the currently selected options
            SelectedRoomOptionChanged(cSelectedRoomIDOption);
            SelectedArticleOptionChanged(cSelectedArticleIDOption);
            SelectedEquipmentListOptionChanged(cSelectedEquipmentListOption);
            SelectedImportOptionChanged(((VO.ComboBox)oImportOptions.Control).CurrentItem);
        }

        protected override void InitializeAttributes(params XSharp.__Usual[] a)
        {
        }

        /// <summary>
        /// Runs the base validation, then reads all three combos directly. Any invalid room or
        /// article option, or a missing key column, returns false at once. Otherwise it rebuilds
        /// the lookup tables and per-run state and returns the base result. An import option that
        /// matches no constant leaves lImport and lUpdate as they were.
        /// </summary>
        public override bool _ValidateImportAttributes(XSharp.__Array aAttribs)
        {
            bool lSuccess;
            string cSelectedOption = "";
            lSuccess = base._ValidateImportAttributes(aAttribs);
            cSelectedOption = ((VO.ComboBox)oImportOptions.Control).CurrentItem;
            if (cSelectedOption == OPTION_IMPORT)
            {
                lImport = true;
                lUpdate = false;
            }
            else
            {
                if (cSelectedOption == OPTION_IMPORT_AND_UPDATE)
                {
                    lImport = true;
                    lUpdate = true;
                }
                else
                {
                    if (cSelectedOption == OPTION_UPDATE)
                    {
                        lImport = false;
                        lUpdate = true;
                    }
                }
            }
            cSelectedOption = ((VO.ComboBox)oRoomOptions.Control).CurrentItem;
            if (cSelectedOption == OPTION_ROOM_NAME)
            {
                lUseRoomNameAsKey = true;
            }
            else
            {
                if (cSelectedOption == OPTION_ROOM_CODE)
                {
                    lUseRoomNameAsKey = false;
                }
                else
                {
                    oLogger.LogErr("Invalid room identification option selected: '" + cSelectedOption + "'");
                    return false;
                }
            }
            // Storing the validated value here matters because LoadArticleMaps and ImportRow both
            // branch on cSelectedArticleIDOption.
            cSelectedOption = ((VO.ComboBox)oArticleOptions.Control).CurrentItem;
            if (cSelectedOption == OPTION_ARTICLE_NUMBER || cSelectedOption == OPTION_ARTICLE_NAME || cSelectedOption == OPTION_ARTICLE_BIM_ID)
            {
                cSelectedArticleIDOption = cSelectedOption;
            }
            else
            {
                oLogger.LogErr("Invalid article identification option selected: '" + cSelectedOption + "'");
                return false;
            }
            // The column that serves as room key must be included. Otherwise the attribute is
            // marked in error and validation fails, since ImportRow reads that column
            // unconditionally.
            if (lUseRoomNameAsKey && !oRoomNameAttribute.IncludeInImport)
            {
                oRoomNameAttribute.MarkError();
                return false;
            }
            if (!lUseRoomNameAsKey && !oRoomCodeAttribute.IncludeInImport)
            {
                oRoomCodeAttribute.MarkError();
                return false;
            }
            // Load some precalculated maps (lookup-tables)
            LoadRoomMaps(lUseRoomNameAsKey);
            LoadArticleMaps();
            LoadEquipmentListCategoryNameToIdMap();
            // Duplicate-detection keys and the occurrence cache start empty for each run.
            oHandledOccurrences = new Dictionary<string, string>();
            oRoomTemplateOccurrences = new Dictionary<int, List<StandardRoomArticleOccurrence>>();
            lQuantityIdIncluded = false;
            // The quantity id is used only when its checkbox is found and ticked; otherwise
            // ImportRow treats every row as having quantity id 0.
            GUIElementLogical oOcc = GetImportAttributeCheckBox(OCCURRENCE_ID);
            if (!XSharp.RT.Functions.Empty((object)oOcc))
            {
                lQuantityIdIncluded = (bool)oOcc.Value;
            }
            return lSuccess;
        }

        /// <summary>
        /// Find the cached occurrence of the given room that has the given quantity id.
        /// </summary>
        private StandardRoomArticleOccurrence FindOccurrence(global::Domain.EquipmentListType oEquipmentListType, StandardRoom oRoomTemplate, int nQuantityId)
        {
            if (!oRoomTemplateOccurrences.ContainsKey(oRoomTemplate.ID))
            {
                return null;
            }
            foreach (StandardRoomArticleOccurrence oOccurrence in oRoomTemplateOccurrences[oRoomTemplate.ID])
            {
                if (oOccurrence.ID == nQuantityId)
                {
                    return oOccurrence;
                }
            }
            return null;
        }

        /// <summary>
        /// Find all Occurrences where equipment list, room, article and quantity id match. (Quantity id is optional)
        /// </summary>
        private XSharp.__Array FindOccurrence(global::Domain.EquipmentListType oEquipmentListType, StandardRoom oRoomTemplate, Article oArticle, int nQuantityId)
        {
            XSharp.__Array aArticleOccurrences;
            int cnt;
            int c;
            List<StandardRoomArticleOccurrence> aOccurrenceList;
            if (oRoomTemplateOccurrences.ContainsKey(oRoomTemplate.ID))
            {
                aOccurrenceList = oRoomTemplateOccurrences[oRoomTemplate.ID];
            }
            else
            {
                // Load all occurrences
                aArticleOccurrences = oRoomTemplate.Occurrences;
                cnt = (int)XSharp.RT.Functions.ALen(aArticleOccurrences);
                aOccurrenceList = new List<StandardRoomArticleOccurrence>();
                if (cnt > 0)
                {
                    for (c = 1; c <= cnt; c++)
                    {
                        aOccurrenceList.Add((StandardRoomArticleOccurrence)XSharp.__Usual.ToObject(aArticleOccurrences[c - 1]));
                    }
                }
                oRoomTemplateOccurrences.Add(oRoomTemplate.ID, aOccurrenceList);
            }
            // Filter 
            XSharp.__Array aRet = new XSharp.__Array();
            foreach (StandardRoomArticleOccurrence oOccurrence in aOccurrenceList)
            {
                if (oOccurrence.ListType == oEquipmentListType && oOccurrence.Article.ID == oArticle.ID && oOccurrence.Room.ID == oRoomTemplate.ID)
                {
                    if (nQuantityId <= 0)
                    {
                        XSharp.RT.Functions.AAdd(aRet, new XSharp.__Usual(oOccurrence));
                    }
                    else
                    {
                        if (oOccurrence.ID == nQuantityId)
                        {
                            XSharp.RT.Functions.AAdd(aRet, new XSharp.__Usual(oOccurrence));
                        }
                    }
                }
            }
            return aRet;
        }

        /// <summary>
        /// Keys every article by number, name or BIM id according to cSelectedArticleIDOption. The
        /// first article with a key goes to oAllArticles, the second to oDuplicateArticles, and
        /// later ones change nothing. If the query fails, both maps stay empty and every row
        /// reports its article as not found.
        /// </summary>
        private void LoadArticleMaps()
        {
            SQLQuery oSQL;
            Article oArticle;
            string cIdentification = "";
            bool lUseName = false;
            bool lUseNumber = false;
            bool lUseBimID = false;
            oAllArticles = new Dictionary<string, Article>();
            oDuplicateArticles = new Dictionary<string, Article>();
            if (cSelectedArticleIDOption == OPTION_ARTICLE_NUMBER)
            {
                lUseNumber = true;
            }
            else
            {
                if (cSelectedArticleIDOption == OPTION_ARTICLE_NAME)
                {
                    lUseName = true;
                }
                else
                {
                    if (cSelectedArticleIDOption == OPTION_ARTICLE_BIM_ID)
                    {
                        lUseBimID = true;
                    }
                }
            }
            // Ordered by article_func_no, so for a shared key the article kept in oAllArticles is
            // the one with the lowest functional number.
            oSQL = new SQLQuery("SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count " + " FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code " + " ORDER BY article_func_no", null);
            if (!oSQL.Success)
            {
                // Fails silently, as it is not important that this is in the log
                oSQL.Close();
                return;
            }
            while (!oSQL.EOF)
            {
                // Each Article is built from the current query row and the project.
                oArticle = new Article(Library_XSharp.Functions.FromDBToInt(oSQL.FieldGetByName("article_id")), oProject, oSQL, true);
                if (lUseNumber)
                {
                    cIdentification = oArticle.ArticleNumber;
                }
                else
                {
                    if (lUseName)
                    {
                        cIdentification = oArticle.Name;
                    }
                    else
                    {
                        if (lUseBimID)
                        {
                            cIdentification = oArticle.BimID;
                        }
                    }
                }
                // Duplicated article id (name, number or bim)
                if (oAllArticles.ContainsKey(cIdentification))
                {
                    if (!oDuplicateArticles.ContainsKey(cIdentification))
                    {
                        // Remember the duplicates
                        oDuplicateArticles.Add(cIdentification, oArticle);
                    }
                }
                else
                {
                    oAllArticles.Add(cIdentification, oArticle);
                }
                oSQL.Skip(1);
            }
            // Close the SQL
            oSQL.Close();
        }

        /// <summary>
        /// Same first-wins scheme as LoadArticleMaps, keyed by room name or by RoomFunctionNumber,
        /// which is the value matched as room code. A failed query leaves both maps empty, so every
        /// row reports its room as not found.
        /// </summary>
        private void LoadRoomMaps(bool lUseNameAsKey)
        {
            SQLQuery oSQL;
            StandardRoom oRoom;
            string cUniqueKey = "";
            oAllRooms = new Dictionary<string, StandardRoom>();
            oDuplicateRooms = new Dictionary<string, StandardRoom>();
            //	Not including standard room occurrences, those are loaded only when required
            oSQL = new SQLQuery("SELECT * FROM standard_room s ORDER BY room_func_no", null);
            if (!oSQL.Success)
            {
                oSQL.Close();
                // Fails silently, as it is not important that this is in the log
                return;
            }
            while (!oSQL.EOF)
            {
                oRoom = new StandardRoom(oSQL, oProject);
                if (lUseNameAsKey)
                {
                    cUniqueKey = oRoom.Name;
                }
                else
                {
                    cUniqueKey = oRoom.RoomFunctionNumber;
                }
                // Duplicated unique key
                if (oAllRooms.ContainsKey(cUniqueKey))
                {
                    if (!oDuplicateRooms.ContainsKey(cUniqueKey))
                    {
                        // Remember the duplicates
                        oDuplicateRooms.Add(cUniqueKey, oRoom);
                    }
                }
                else
                {
                    oAllRooms.Add(cUniqueKey, oRoom);
                }
                oSQL.Skip(1);
            }
            // Close the SQL
            oSQL.Close();
        }

        /// <summary>
        /// Loads all categories in position order into a flat list; each entry keeps its equipment
        /// list type id so lookups can be scoped per list. A failed query leaves the list empty, so
        /// every non-blank category cell is rejected.
        /// </summary>
        private void LoadEquipmentListCategoryNameToIdMap()
        {
            SQLQuery oSQL;
            string cCategoryName = "";
            EquipmentListCategory oEquipmentListCategory;
            oEquipmentListCategories = new List<EquipmentListCategory>();
            oSQL = new SQLQuery("SELECT id, name, equipment_list_type_id FROM equipment_list_category ORDER BY position;", new XSharp.__Array(), false);
            if (!oSQL.Success)
            {
                oSQL.Close();
                return;
            }
            while (!oSQL.EOF)
            {
                int nId = (int)oSQL.FieldGetByName("id");
                cCategoryName = (string)oSQL.FieldGetByName("name");
                int nEquipmentListTypeId = (int)oSQL.FieldGetByName("equipment_list_type_id");
                oEquipmentListCategory = new EquipmentListCategory(nId, cCategoryName, nEquipmentListTypeId);
                oEquipmentListCategories.Add(oEquipmentListCategory);
                oSQL.Skip(1);
            }
            oSQL.Close();
        }

        /// <summary>
        /// Linear search in position order that returns the first category of the given list whose
        /// name matches, ignoring case under the current culture. A non-positive list id or an
        /// empty name returns null, which ImportRow reports as an invalid category.
        /// </summary>
        private EquipmentListCategory FindEquipmentListCategory(int nEquipmentListTypeId, string cCategoryName)
        {
            if (nEquipmentListTypeId <= 0 || XSharp.RT.Functions.Empty(cCategoryName))
            {
                return null;
            }
            foreach (EquipmentListCategory oItem in oEquipmentListCategories)
            {
                if (oItem.EquipmentListTypeId == nEquipmentListTypeId && oItem.Name.Equals(cCategoryName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return oItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Works because the option labels equal the article attribute names from
        /// BuildImportAttributes: only the attribute matching the chosen key becomes mandatory, and
        /// the other two become optional.
        /// </summary>
        private void SelectedArticleOptionChanged(string cSelectedOption)
        {
            // Set mandatory depending on what article identification option is chosen
            SetMandatoryAttributeStatus(OPTION_ARTICLE_BIM_ID, cSelectedOption == OPTION_ARTICLE_BIM_ID, true);
            SetMandatoryAttributeStatus(OPTION_ARTICLE_NAME, cSelectedOption == OPTION_ARTICLE_NAME, true);
            SetMandatoryAttributeStatus(OPTION_ARTICLE_NUMBER, cSelectedOption == OPTION_ARTICLE_NUMBER, true);
        }

        /// <summary>
        /// An empty selection enables the equipment-list column and makes it mandatory, since each
        /// row must then name its list. A chosen list makes it optional and disables its checkbox
        /// and text field.
        /// </summary>
        private void SelectedEquipmentListOptionChanged(string cSelectedOption)
        {
            string cImportEntity = "";
            cImportEntity = oEquipmentListAttribute.Name;
            ExcelImportAttribute oExcelImport = GetExcelImportAttribute(cImportEntity);
            if (Library_XSharp.Functions.StrEquals(cSelectedOption, string.Empty))
            {
                // Enable this equipmentList to be imported independently
                oExcelImport.CheckBox.Enable();
                oExcelImport.TextField.Enable();
                SetMandatoryAttributeStatus(cImportEntity, true, true);
            }
            else
            {
                // Disable it, as the equipment list is chosen in the dropdown
                SetMandatoryAttributeStatus(cImportEntity, false, true);
                oExcelImport.CheckBox.Disable();
                oExcelImport.TextField.Disable();
            }
        }

        private void SelectedImportOptionChanged(string cSelectedOption)
        {
        }

        /// <summary>
        /// The same label-equals-attribute-name scheme as for articles: the chosen room key column
        /// becomes mandatory and the other optional.
        /// </summary>
        private void SelectedRoomOptionChanged(string cSelectedOption)
        {
            // Set mandatory depending on what room identification option is chosen
            SetMandatoryAttributeStatus(OPTION_ROOM_CODE, cSelectedOption == OPTION_ROOM_CODE, true);
            SetMandatoryAttributeStatus(OPTION_ROOM_NAME, cSelectedOption == OPTION_ROOM_NAME, true);
        }

        /// <summary>
        /// Returns true for attributes ImportRow reads itself, namely the room and article keys,
        /// equipment list, quantity id and category, so the generic ImportData loop does not write
        /// them into the occurrence. Matching is by reference to the stored attribute objects.
        /// </summary>
        private bool SkipImportAttribute(ImportAttribute oAttribute)
        {
            if (oAttribute == oArticleNumberAttribute || oAttribute == oArticleNameAttribute || oAttribute == oArticleBIMIDAttribute)
            {
                return true;
            }
            if (oAttribute == oRoomCodeAttribute || oAttribute == oRoomNameAttribute)
            {
                return true;
            }
            if (oAttribute == oEquipmentListAttribute || oAttribute == oQuantityIdAttribute || oAttribute == oEquipmentListCategoryAttribute)
            {
                return true;
            }
            return false;
        }
    }
}
