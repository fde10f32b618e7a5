/*
 * Keeps project-wide caches and lookup lists for component-database systems, components, contracts
 * and maintenance options, and runs the SQL searches that fill them. Contract, location and status
 * lists load together in MakeValid, and maintenance lists load in LoadMaintenanceOptions. Each
 * loader runs once behind its own flag; Clear resets the MakeValid lists and flag. Systems go
 * through oSystemsHashMap keyed by id, so CreateSystem and GetOrCreateSystem return one shared
 * instance per id. The combined searches rely on this: they look up each component's system with
 * GetSystem and attach the component to it. Search SQL uses positional ? parameters, so each
 * parameter array must list values in the order their placeholders appear in the finished
 * statement.
 */
using System;
using System.Collections;
using System.Linq;
using Torvoza.Galtenix.Library;
using Languages;
using XSharp;
using System.Collections.Generic;
using VO;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// MIDAFEN Manager.
    /// </summary>
    /// <remarks>
    /// Keeps track of supliers, systems, components, inspection intervals, staffs etc for MIDAFEN. Contains methods like
    /// creating, loading, replacing, removing systems and searching methods for components and systems according to a selection
    /// criteria and options.
    /// </remarks>
    public class TdbManager : OldManager
    {
        /// <summary>
        /// The system cache is not created here. CreateNewSystem, CreateSystem and
        /// GetOrCreateSystem create it on first use, so GetSystem and RemoveSystem can find it null
        /// before any system has been loaded.
        /// </summary>
        public TdbManager(XSharp.__Usual oProject) : base((Project)XSharp.__Usual.ToObject(oProject))
        {
            // The saved searches of the Midafen search (report_saved.type), as the room and article managers keep theirs.
            cReportSavedType = "Tdb";
            // The document folders the folder trees show, by id (AddFolder, GetFolder).
            oFolderHashMap = new HashMap();
        }

        /// <summary>
        /// Filled by MakeValid with pairs of {display text, location no}, where the display text is
        /// "no - name", or just the no when the name is empty.
        /// </summary>
        protected __Array aLocations;
        /// <summary>
        /// Plain status strings from tdb_element_status in status order, filled by MakeValid and
        /// used as the choice list of the status attribute.
        /// </summary>
        protected __Array aElementStatusOptions;
        /// <summary>
        /// Each entry is {display text, contract no}. When the user is not limited to certain
        /// contracts, MakeValid puts a blank {"", ""} entry first.
        /// </summary>
        protected __Array aContracts;           // Contracts with no and name for user in this project
        protected __Array aAllContracts;        // All cotracts with no and name in this project
        /// <summary>
        /// Set true only as the last step of MakeValid. If the location or status query fails,
        /// MakeValid returns early and this stays false, so the next property access repeats every
        /// MakeValid query.
        /// </summary>
        protected bool lValid;
        protected bool lMaintenanceOptionsRead;
        protected bool lMaintenanceInternalActionTypesValid;
        /// <summary>
        /// MakeValid copies the limited column of each contract row into this field. The union in
        /// that query returns either mapped rows or unmapped rows, never both, so the last row's
        /// value matches every row. When no rows come back, the field keeps its previous value.
        /// </summary>
        protected bool lUserLimitedContracts;
        protected string cDefaultContractNo;  // Default contract no for new entrys
        /// <summary>
        /// Identity cache of loaded systems keyed by id as uint. Searches reload an already cached
        /// instance in place rather than replacing it.
        /// </summary>
        protected HashMap oSystemsHashMap;
        /// <summary>
        /// Folders keyed by id. AddFolder keeps the first folder registered for an id and ignores
        /// later ones with the same id.
        /// </summary>
        protected HashMap oFolderHashMap;

        /// <summary>
        /// Built once by GetComponentClassificationRecordsHashTable and keyed by classification
        /// code. Clear does not reset it.
        /// </summary>
        protected Hashtable oComponentClassificationHashTable;
        /// <summary>
        /// Built once by GetSystemClassificationsHashTable and keyed by system number. Clear does
        /// not reset it.
        /// </summary>
        protected Hashtable oSystemClassificationHashTable;

        // Maintenance controls
        protected __Array aMaintenanceStaffs;
        /// <summary>
        /// Pairs of {label, value as string} from tdb_maintenance_interval_option, ordered by
        /// value.
        /// </summary>
        protected __Array aMaintenanceIntervalOptions;
        /// <summary>
        /// Plain strings from tdb_maintenance_control_option. The row flagged is_default also sets
        /// cDefaultMaintenanceInternalControlOption.
        /// </summary>
        protected __Array aMaintenanceInternalControlOptions;
        /// <summary>
        /// Distinct action strings already used in tdb_maintenance. The property below caches them
        /// behind lMaintenanceInternalActionTypesValid.
        /// </summary>
        protected __Array aMaintenanceInternalActionTypes;
        /// <summary>
        /// Holds the value of the last control option row flagged is_default. It stays unset when
        /// no row is flagged.
        /// </summary>
        protected string cDefaultMaintenanceInternalControlOption;

        // MIDAFEN standalone exe
        protected bool lRunningAsMidafenExe;    // Midafen should be run as a standalone exe without Vulcan and Galtenix.exe
        /// <summary>
        /// Window handed in from outside through MidafenAppWindow. Nothing in this class creates
        /// it.
        /// </summary>
        protected AppWindow oMidafenAppWindow;

        #region Properties
        /// <summary>
        /// Every contract of the project, with no per-user filtering and no blank first entry,
        /// unlike Contracts.
        /// </summary>
        public virtual __Array AllContracts
        {
            get
            {
                MakeValid();
                return aAllContracts;
            }
        }

        /// <summary>
        /// The setter writes the field directly. A later first run of MakeValid can still overwrite
        /// it, when the user has exactly one limited contract or a stored default-contract
        /// preference.
        /// </summary>
        public virtual string DefaultContractNo
        {
            get
            {
                MakeValid();
                return cDefaultContractNo;
            }
            set
            {
                cDefaultContractNo = value;
            }
        }

        /// <summary>
        /// Only the contracts the current user may use, plus a leading blank entry when the user is
        /// not limited. The contract attribute in _BuildAttribs offers these as choices.
        /// </summary>
        public virtual __Array Contracts
        {
            get
            {
                MakeValid();
                return aContracts;
            }
        }

        /// <summary>
        /// Triggers the one-time load of maintenance options before reading the default.
        /// </summary>
        public virtual string DefaultMaintenanceInternalControlOption
        {
            get
            {
                LoadMaintenanceOptions();
                return cDefaultMaintenanceInternalControlOption;
            }
        }

        /// <summary>
        /// Read from the project preferences on every call, not cached. When true, _BuildAttribs
        /// leaves out the type-unique and responsibility columns.
        /// </summary>
        public virtual bool DisableResponsibility
        {
            get
            {
                return oProject.AppData.GetPreferenceValueAsLogic("midafen-disable-responsibility");
            }
        }

        public virtual bool DisableTypeUnique
        {
            get
            {
                return oProject.AppData.GetPreferenceValueAsLogic("midafen-disable-typeunique");
            }
        }

        public virtual __Array ElementStatusOptions
        {
            get
            {
                MakeValid();
                return aElementStatusOptions;
            }
        }

        /// <summary>
        /// When true, _BuildAttribs adds product, trade number, manufacturer and supplier columns.
        /// </summary>
        public virtual bool EnableDV
        {
            get
            {
                return oProject.AppData.GetPreferenceValueAsLogic("midafen-enable-tiandv");
            }
        }

        public virtual __Array Locations
        {
            get
            {
                MakeValid();
                return aLocations;
            }
        }

        /// <summary>
        /// Loaded on first access and then served from the field until
        /// AddMaintenanceInternalActionType marks it stale.
        /// </summary>
        public virtual __Array MaintenanceInternalActionTypes
        {
            get
            {
                if (lMaintenanceInternalActionTypesValid)
                {
                    return aMaintenanceInternalActionTypes;
                }

                // The valid flag is set before the query runs. If the query fails, the empty list
                // stays cached until the list is invalidated again.
                aMaintenanceInternalActionTypes = new __Array();
                lMaintenanceInternalActionTypesValid = true;
                // DISTINCT with ORDER BY 1 gives each action string once, in sorted order.
                var oQuery1 = new SQLQuery("SELECT DISTINCT maintenance_interval_action FROM tdb_maintenance ORDER BY 1", new __Array(), false);

                if (!oQuery1.Success)
                {
                    oQuery1.Close();
                    return aMaintenanceInternalActionTypes;
                }

                while (!oQuery1.EOF)
                {
                    AAdd(aMaintenanceInternalActionTypes, Library_XSharp.Functions.FromDBToString(oQuery1.FieldGetByName("maintenance_interval_action")));
                    oQuery1.Skip();
                }

                oQuery1.Close();
                return aMaintenanceInternalActionTypes;
            }
        }

        public virtual __Array MaintenanceInternalControlOptions
        {
            get
            {
                LoadMaintenanceOptions();
                return aMaintenanceInternalControlOptions;
            }
        }

        public virtual __Array MaintenanceIntervalOptions
        {
            get
            {
                LoadMaintenanceOptions();
                return aMaintenanceIntervalOptions;
            }
        }

        public virtual __Array MaintenanceStaffs
        {
            get
            {
                LoadMaintenanceOptions();
                return aMaintenanceStaffs;
            }
        }

        public virtual bool RunningAsMidafenExe
        {
            get
            {
                return lRunningAsMidafenExe;
            }
            set
            {
                lRunningAsMidafenExe = value;
            }
        }

        public virtual AppWindow MidafenAppWindow
        {
            get
            {
                return oMidafenAppWindow;
            }
            set
            {
                oMidafenAppWindow = value;
            }
        }

        /// <summary>
        /// True when the current user is mapped to specific contracts in this project. In that case
        /// GetContractNo only accepts suggestions from Contracts.
        /// </summary>
        public virtual bool UserHasLimitedContracts
        {
            get
            {
                MakeValid();
                return lUserLimitedContracts;
            }
        }
        #endregion

        #region IFC
        /**
         * Should undertaker try and load polygon and other data from IFC-file?
         */
        private bool lLoadIfcDataToItems;
        /// <summary>
        /// Switching this off also drops the component-to-GUID cache, so turning it on again
        /// reloads the mapping from the database.
        /// </summary>
        public virtual bool LoadIfcDataToItems
        {
            get
            {
                return lLoadIfcDataToItems;
            }
            set
            {
                lLoadIfcDataToItems = value;
                if (!lLoadIfcDataToItems)
                {
                    ClearIfcCache(); // stop using cache
                }
            }
        }

        /**
         * Dictionary to store how TDB Components maps to IFC Components (export ids)
         * We keep it tidy only loading required data, it also is set to NULL if a new IFC-file is uploaded.
         */
        private Dictionary<int, List<string>> componentToGuidsDictionary = null;
        /// <summary>
        /// Built lazily on first read from tdb_component_import_instances and kept until
        /// ClearIfcCache sets it back to null. If the query fails, the empty dictionary stays
        /// cached and no retry happens until the next clear.
        /// </summary>
        private Dictionary<int, List<string>> ComponentToGuidsMap
        {
            get
            {
                if (componentToGuidsDictionary == null)
                {
                    componentToGuidsDictionary = new Dictionary<int, System.Collections.Generic.List<string>>();
                    //only load components that has been exported to an IFC file
                    SQLQuery oQuery1 = new SQLQuery("SELECT * FROM tdb_component_import_instances ORDER BY component", new __Array(), false);
                    if (oQuery1.Success)
                    {
                        // The query's ORDER BY component is required, because
                        // RefreshIfcCacheWithQuery groups consecutive rows that share a component
                        // id.
                        RefreshIfcCacheWithQuery(oQuery1);
                    }
                    oQuery1.Close();
                }
                return componentToGuidsDictionary;
            }
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Builds the column descriptors offered for listing, searching and Excel export. Each
        /// descriptor has a caption, a symbol and an SQL expression. Expressions prefixed COMMON.
        /// or ONLY_COMP., and the spes_ names, are placeholders. SearchComponentsAdvanced and
        /// SearchSystemsAdvanced rewrite them to the c. or t. alias and the matching joins. The
        /// DisableResponsibility, EnableDV and NS3420 settings decide which optional columns
        /// appear, so the list's length and order vary by project.
        /// </summary>
        public override __Array _BuildAttribs(params __Usual[] args)
        {
            var c = 6;
            var aAttribs = new __Array();
            // spes_tfm_no becomes c.component_number in component searches and t.system_number in
            // system searches.
            AllAttribInfo oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MIDAFEN_CLASSIFICATION_NUMBER"), 1, new __Symbol("number"), 17, "C", "spes_tfm_no", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            // Reading Locations runs MakeValid if needed and supplies the choice list. The
            // coalesce shows 'XX' for rows that have no location.
            oAttribInfo = new AllAttribInfo(Language.GetLang("LANG_LOCATION_CODE"), c, 4, new __Symbol("location"), 0, default, XSharp.__Usual._NIL, 10, "S", "coalesce(location, 'XX')::text", "", "", false, null, Locations, 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            // The Excel-only columns carry only an export field name such as sys_class, with no
            // search expression.
            AAdd(aAttribs, new AllAttribInfoExcelOnly(Language.GetLang("LANG_SYSTEM_CLASSIFICATION"), c, 1, default, 0, default, XSharp.__Usual._NIL, 0, "C", "sys_class", "", "", false, null, null, 1));
            AAdd(aAttribs, new AllAttribInfoExcelOnly(Language.GetLang("LANG_MIDAFEN_SYSTEM_RUN_NO"), c, 4, default, 0, default, XSharp.__Usual._NIL, 0, "C", "sys_runno", "", "", false, null, null, 1));
            // The ONLY_COMP. prefix makes SearchAdvanced search components only whenever this
            // column appears in the where part.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_TFM_TYPE"), 4, new __Symbol("classificationcode"), 10, "C", "ONLY_COMP.classification", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            AAdd(aAttribs, new AllAttribInfoExcelOnly(Language.GetLang("LANG_MIDAFEN_COMPONENT_RUN_NO"), c, 4, default, 0, default, XSharp.__Usual._NIL, 0, "C", "comp_runno", "", "", false, null, null, 1));
            if (!DisableResponsibility)
            {
                // The expression negates is_unique, so the column is true for components that are
                // not unique.
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_TYPE_UNIQUE"), 4, new __Symbol("istypeuniquetext"), 8, "L", "(NOT ONLY_COMP.is_unique)", "", 1);
                oAttribInfo.CanImportAttribute = false;
                AAdd(aAttribs, oAttribInfo);
            }
            AAdd(aAttribs, new AllAttribInfoBasic(Language.GetLang("LANG_NAME"), 3, new __Symbol("name"), 15, "C", "COMMON.name", "", 1));
            AAdd(aAttribs, new AllAttribInfoBasic(Language.GetLang("LANG_LOCATION"), 3, new __Symbol("locationdescription"), 12, "C", "COMMON.location_description", "", 1));
            AAdd(aAttribs, new AllAttribInfoBasic(Language.GetLang("LANG_DESCRIPTION"), 3, new __Symbol("description"), 25, "C", "COMMON.description", "", 1));
            if (EnableDV)
            {
                // 3 extra fields if TIandDV
                // Product name in customer systems
                AAdd(aAttribs, new AllAttribInfoBasic(Language.GetLang("LANG_PRODUCT_NAME"), 3, new __Symbol("productname"), 10, "C", "COALESCE(std.product_name, ONLY_COMP.product_name)", "", 1));
                // Alternative trade name in customer's systems
                AAdd(aAttribs, new AllAttribInfoBasic(Language.GetLang("LANG_ALTERNATIVE_TRADE_NO"), 4, new __Symbol("alternativeno"), 10, "C", "COALESCE(std.alternative_no, ONLY_COMP.alternative_no)", "", 1));
                // Manufacturer
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MANUFACTURER"), 3, new __Symbol("manufacturername"), 10, "C", "spes_manufacturer_name", "manufacturer_name", 1);
                oAttribInfo.CustomImportAttribute = new TdbComponentImportFirmAttribute(Language.GetLang("LANG_MANUFACTURER"), oProject, TdbComponentImportFirmAttributeType.MANUFACTURER);
                AAdd(aAttribs, oAttribInfo);
                // Manufacturer org. number
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MANUFACTURER") + "/" + Language.GetLang("LANG_ORGANIZATIONNO"), 4, new __Symbol("manufacturerorgno"), 10, "C", "spes_manufacturer_org_no", "manufacturer_org_no", 1);
                // The org-number expression is not one of the names the advanced searches rewrite,
                // so it is shown but not offered for searching.
                oAttribInfo.CanSearchAttribute = false;
                AAdd(aAttribs, oAttribInfo);
                // Supplier
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_SUPPLIER"), 3, new __Symbol("suppliername"), 10, "C", "spes_supplier_name", "supplier_name", 1);
                oAttribInfo.CustomImportAttribute = new TdbComponentImportFirmAttribute(Language.GetLang("LANG_SUPPLIER"), oProject, TdbComponentImportFirmAttributeType.SUPPLIER);
                AAdd(aAttribs, oAttribInfo);
                // Supplier org. number
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_SUPPLIER") + "/" + Language.GetLang("LANG_ORGANIZATIONNO"), 4, new __Symbol("supplierorgno"), 10, "C", "spes_supplier_org_no", "supplier_org_no", 1);
                oAttribInfo.CanSearchAttribute = false;
                AAdd(aAttribs, oAttribInfo);
            }

            // Quantity and unit come only from the component (ONLY_COMP.), so searching on either
            // narrows SearchAdvanced to components.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_QUANTITY"), 4, new __Symbol("quantitystrval"), 8, "I", "ONLY_COMP.quantity", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_UNIT"), 4, new __Symbol("quantityunit"), 10, "C", "ONLY_COMP.quantity_unit", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            // The r. alias matches the room join used in every component and system query of this
            // class.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_ROOM_FUNC_NO"), 4, new __Symbol("roomfuncno"), 10, "C", "r.room_func_no", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_ROOMNAME"), 4, new __Symbol("roomname"), 15, "C", "r.name", "room_name", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_ACTUAL_ROOMNUMBER_SHORT"), 4, new __Symbol("roomarchitectnumber"), 10, "C", "r.arcitect_no", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_USERROOMNO"), 4, new __Symbol("roomuserroomno"), 10, "C", "r.user_room_no", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            if (!DisableResponsibility)
            {
                // The choice list comes from the project's article responsibility values.
                oAttribInfo = new AllAttribInfo(Language.GetLang("LANG_RESPONSIBILITY"), c, 4, new __Symbol("responsibility"), 0, default, XSharp.__Usual._NIL, 10, "S", "COMMON.responsibility", "", "", false, null, oProject.ArticleResponsibility, 1);
                oAttribInfo.CanImportAttribute = false;
                AAdd(aAttribs, oAttribInfo);
            }

            // Choices come from Contracts, which runs MakeValid and reflects the current user's
            // contract limits.
            oAttribInfo = new AllAttribInfo(Language.GetLang("LANG_CONTRACT") + " - " + XSharp.Core.Functions.Lower(Language.GetLang("LANG_NO")), c, 4, new __Symbol("contractno"), 0, default, XSharp.__Usual._NIL, 10, "S", "COMMON.contract_no", "", "", false, null, Contracts, 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            // contr is the contract table joined on both contract no and project id in the search
            // queries.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_CONTRACT") + " - " + XSharp.Core.Functions.Lower(Language.GetLang("LANG_NAME")), 4, new __Symbol("contracttext"), 12, "C", "contr.name", "", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            if (oProject.IsShowNS3420ForMIDAFEN)
            {
                // NS-3420
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Language.GetLang("LANG_CODE"), 4, new __Symbol("ns3420code"), 8, "C", "COMMON.ns3420_code", "", 1);
                oAttribInfo.CanImportAttribute = false;
                AAdd(aAttribs, oAttribInfo);
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Language.GetLang("LANG_NS_RUNNO"), 4, new __Symbol("ns3420postno"), 8, "I", "COMMON.ns3420_runno", "", 1);
                oAttribInfo.CanImportAttribute = false;
                AAdd(aAttribs, oAttribInfo);
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Language.GetLang("LANG_NS_TEXT"), 4, new __Symbol("ns3420text"), 12, "C", "COMMON.ns3420_text", "", 1);
                oAttribInfo.CanImportAttribute = false;
                AAdd(aAttribs, oAttribInfo);
                oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Language.GetLang("LANG_NS_SUB_TEXT"), 4, new __Symbol("ns3420subtext"), 12, "C", "COMMON.ns3420_sub_text", "", 1);
                oAttribInfo.CanImportAttribute = false;
                AAdd(aAttribs, oAttribInfo);
            }

            // Choices come from ElementStatusOptions, which also goes through MakeValid.
            oAttribInfo = new AllAttribInfo(Language.GetLang("LANG_STATUS"), c, 4, new __Symbol("status"), 0, default, XSharp.__Usual._NIL, 10, "S", "COMMON.status", "", "", false, null, ElementStatusOptions, 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            AAdd(aAttribs, new AllAttribInfoExcelOnly(Language.GetLang("LANG_STANDARD_COMPONENT"), c, 3, default, 0, default, XSharp.__Usual._NIL, 0, "C", "standard_comp_name", "", "", false, null, null, 1));
            // file_count.file_count is the sum of a component's own files and the files of its
            // standard component, as the search SQL computes it.
            oAttribInfo = new AllAttribInfoBasic(Language.GetLang("LANG_NUMBER_OF_DOCUMENTS"), 4, new __Symbol("documentcount"), 10, "I", "file_count.file_count", "document_count", 1);
            oAttribInfo.CanImportAttribute = false;
            AAdd(aAttribs, oAttribInfo);
            return aAttribs;
        }
        /// <summary>
        /// Returns true as soon as any entry is a non-empty string. If every entry is null or
        /// empty, it shows an error box and returns false. Strings are not trimmed here, so a
        /// string of spaces counts as a condition.
        /// </summary>
        public virtual bool _ValidateSearchOptions(__Array aQueryStrings)
        {
            int nI;
            int nLen = (int)ALen(aQueryStrings);

            for (nI = 1; nI <= nLen; nI++)
            {
                // A null entry is treated as length 0.
                if ((uint)((string)aQueryStrings[nI - 1] == null ? 0 : ((string)aQueryStrings[nI - 1]).Length) > 0U)
                {
                    return true;
                }
            }

            new InfoBox(__Usual._NIL, Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_MUST_HAVE_SEARCH_CONDITION")).Show();
            return false;
        }
        /// <summary>
        /// Registers a folder once per id, so GetFolder can later find it from its numeric id.
        /// </summary>
        public virtual void AddFolder(TdbFileFolder oFolder)
        {
            if (!oFolderHashMap.ContainsKey((uint)oFolder.ID))
            {
                oFolderHashMap.Put((uint)oFolder.ID, oFolder);
            }
        }
        /// <summary>
        /// Adds nothing itself. When the type is not in the cached list, it clears the valid flag
        /// so the next MaintenanceInternalActionTypes read queries tdb_maintenance again.
        /// </summary>
        public virtual void AddMaintenanceInternalActionType(string cType)
        {
            if (AScan(aMaintenanceInternalActionTypes, cType) == 0U)
            {
                lMaintenanceInternalActionTypesValid = false;
            }
        }
        /// <summary>
        /// Empties the system cache and leaves the lookup lists alone, so later GetSystem calls
        /// return null until systems are loaded again.
        /// </summary>
        public virtual void ClearSystemCache()
        {
            if (!Empty(oSystemsHashMap))
            {
                oSystemsHashMap.Clear();
            }
        }
        /// <summary>
        /// Resets the systems, folders and the lists MakeValid builds. Clearing lValid makes the
        /// next property access run MakeValid again. The maintenance lists, classification tables
        /// and IFC cache are left as they are.
        /// </summary>
        public virtual void Clear(params __Usual[] args)
        {
            if (!Empty(oSystemsHashMap))
            {
                oSystemsHashMap.Clear();
            }
            if (!Empty(oFolderHashMap))
            {
                oFolderHashMap.Clear();
            }
            aLocations = null;
            aElementStatusOptions = null;
            aContracts = null;
            cDefaultContractNo = "";
            lValid = false;
        }
        /// <summary>
        /// Creates and saves a new system. With no parent it becomes a top-level system under
        /// nClassificationId; with a parent it inherits placement from that parent. GetContractNo
        /// with an empty suggestion gives it the default contract. It enters the cache only after a
        /// successful save has given it an id; on failure it returns null and nothing is cached.
        /// </summary>
        public virtual TdbSystem CreateNewSystem(string cName, LevelItem oParent, int nClassificationId)
        {
            if (Empty(oSystemsHashMap))
            {
                oSystemsHashMap = new HashMap();
            }

            TdbSystem systemToReturn = new TdbSystem(0, cName, oProject);
            if (Empty(oParent))
            {
                systemToReturn.ClassificationId = nClassificationId;
            }
            else
            {
                systemToReturn.Parent = oParent;
            }
            // An empty suggestion always yields cDefaultContractNo, which may be empty.
            systemToReturn.ContractNo = GetContractNo("");
            systemToReturn.Editable = true;
            // we need to save it to have an ID, otherwise we can't save files connected
            if (!systemToReturn.Save())
            {
                Library_XSharp.Functions.DebugOutput("ERROR: unable to save new system");
                return null;
            }
            // The id is only known after Save, so the cache entry must be made at this point.
            oSystemsHashMap.Put((uint)systemToReturn.ID, systemToReturn);
            return systemToReturn;
        }
        /// <summary>
        /// Turns the current row of oQuery into a system and does not advance the query. An already
        /// cached system with the same id is reloaded from the row instead of replaced, so every
        /// holder of that instance sees the new values.
        /// </summary>
        public virtual TdbSystem CreateSystem(SQLQuery oQuery)
        {
            if (Empty(oQuery))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empty query sent");
                return null;
            }
            if (Empty(oSystemsHashMap))
            {
                // On first use the map is sized to the query's row count.
                oSystemsHashMap = new HashMap(oQuery.RowCount);
            }

            int nId = (int)oQuery.FieldGetByName("id");
            TdbSystem oReturn = (TdbSystem)__Usual.ToObject(oSystemsHashMap.Get((uint)nId));
            if (Empty(oReturn))
            {
                oReturn = new TdbSystem(nId, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")), oProject);
                oSystemsHashMap.Put((uint)nId, oReturn);
            }
            oReturn.Load(oQuery);
            return oReturn;
        }
        /// <summary>
        /// Components come from the tdb_components SQL function with classification id, project
        /// number, system filter and recursion flag. A row that fails to load is skipped with a
        /// debug message, and the loop carries on. The array is returned wrapped in a __Usual, and
        /// components are not cached.
        /// </summary>
        public virtual __Usual GetComponentsByClassification(int nClassificationId, string cSystemFilter, bool lRecursive)
        {
            var component = new __Array();
            SQLQuery oContractForSystems;
            oContractForSystems = new SQLQuery("SELECT * FROM tdb_components(?,?,?,?) ORDER BY component_number ", new __Array(new __Usual[] { nClassificationId, oProject.Number, cSystemFilter, lRecursive }), false);

            if (oContractForSystems.Success)
            {
                while (!oContractForSystems.EOF)
                {
                    var oComponent = new TdbComponent((int)oContractForSystems.FieldGetByName("id"), oProject);
                    if (oComponent.Load(oContractForSystems))
                    {
                        AAdd(component, oComponent);
                    }
                    else
                    {
                        Library_XSharp.Functions.DebugOutput("ERROR Unable to load component");
                    }
                    oContractForSystems.Skip();
                }
            }
            else
            {
                Library_XSharp.Functions.DebugOutput("ERROR Unable to get components by classification id. Error in tdb_components() sql function.");
            }
            oContractForSystems.Close();

            return component;
        }
        /// <summary>
        /// Systems come from the tdb_systems SQL function and go through CreateSystem, so they land
        /// in the system cache. When the query fails, the result is an empty array.
        /// </summary>
        public virtual __Array GetSystemsByClassification(int nClassificationId, string cSystemFilter, bool lRecursive)
        {
            SQLQuery oQuery1;
            var aReturn = new __Array();
            oQuery1 = new SQLQuery("SELECT * FROM tdb_systems(?,?,?,?) ORDER BY system_number ", new __Array(new __Usual[] { nClassificationId, oProject.Number, cSystemFilter, lRecursive }), false);
            if (!oQuery1.Success)
            {
                Library_XSharp.Functions.DebugOutput("ERROR Unable to get systems by classification id. Error in tdb_components() sql function.");
                oQuery1.Close();
                return aReturn;
            }
            while (!oQuery1.EOF)
            {
                TdbSystem oObject = CreateSystem(oQuery1);
                AAdd(aReturn, oObject);
                oQuery1.Skip();
            }

            oQuery1.Close();
            return aReturn;
        }
        /// <summary>
        /// Finds the project's components whose own supplier or manufacturer, or those of their
        /// standard component, is oSupplier. The supplier id is passed four times to match the four
        /// ? in the OR condition, followed by the project number. A component that fails to load
        /// stops the loop with an error box, and the components loaded so far are returned.
        /// </summary>
        public virtual __Array GetComponentsForSupplier(Supplier oSupplier)
        {
            if (Empty(oSupplier))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empy supplier");
                return new __Array();
            }

            // The file_count subquery counts files mapped to the component and files mapped to its
            // standard component. The FULL OUTER JOIN with COALESCE to 0 keeps components that
            // have only one of the two kinds.
            SQLQuery oQuery = new SQLQuery($@" SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, 
 std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count  FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) 
 LEFT JOIN room r ON (r.id=c.room_id) LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl 
 WHERE (cl.classification=c.classification) 
 AND (c.supplier = ? OR c.manufacturer = ? OR std.supplier = ? OR std.manufacturer = ?) AND c.project_id=? 
 ORDER BY c.component_number", new __Array(new __Usual[] { oSupplier.ID, oSupplier.ID, oSupplier.ID, oSupplier.ID, oProject.Number }), false);

            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }

            __Array components = new __Array();

            while (!oQuery.EOF)
            {
                TdbComponent oComponent = new TdbComponent((int)oQuery.FieldGetByName("id"), oProject);

                if (!oComponent.Load(oQuery))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    break;
                }
                AAdd(components, oComponent);
                oQuery.Skip();
            }
            oQuery.Close();
            return components;
        }
        /// <summary>
        /// Returns the contract no a new entry should get. For an unlimited user, any non-empty
        /// suggestion is returned as is. For a limited user, the suggestion must match a contract
        /// no in Contracts, otherwise the default is used. Example: Contracts = {{"10 - Pipes",
        /// "10"}} and suggestion "12" returns cDefaultContractNo. MakeValid set that to "10",
        /// because the user has exactly one contract.
        /// </summary>
        public virtual string GetContractNo(string cSuggestion)
        {
            MakeValid();

            if (!Empty(cSuggestion))
            {
                if (!lUserLimitedContracts)
                {
                    return cSuggestion;
                }

                uint nI;
                var nLen = ALen(aContracts);
                for (nI = 1; nI <= nLen; nI++)
                {
                    // Index [1] is the second element of the pair, the bare contract no, not the
                    // display text.
                    if (((IIndexer)__Usual.ToObject(aContracts[(int)nI - 1]))[1] == (__Usual)cSuggestion)
                    {
                        return cSuggestion;
                    }
                }
            }
            return cDefaultContractNo;
        }
        /// <summary>
        /// Looks only in the folder map and never queries the database. Returns null when the map
        /// is empty or the id was never registered with AddFolder.
        /// </summary>
        public virtual TdbFileFolder GetFolder(uint nID)
        {
            if (Empty(oFolderHashMap))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empty hash");
                return null;
            }
            return (TdbFileFolder)__Usual.ToObject(oFolderHashMap.Get(nID));
        }
        /// <summary>
        /// Returns the cached system, or loads it by id within the current project and caches it.
        /// When the query fails or finds no row, it returns null and caches nothing, so a later
        /// call queries again.
        /// </summary>
        public virtual TdbSystem GetOrCreateSystem(uint nId)
        {
            if (Empty(oSystemsHashMap))
            {
                oSystemsHashMap = new HashMap();
            }

            TdbSystem oObject = (TdbSystem)__Usual.ToObject(oSystemsHashMap.Get(nId));
            if (Empty(oObject))
            {
                // The select list matches the other system queries, so TdbSystem.Load finds the
                // same columns everywhere.
                SQLQuery oQuery = new SQLQuery($@"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) 
 LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) 
 WHERE t.project_id=? 
 AND t.id = ?", new __Array(new __Usual[] { oProject.Number, nId }), false);

                if (!oQuery.Success || oQuery.RowCount == 0)
                {
                    oQuery.Close();
                    return null;
                }

                oObject = new TdbSystem(nId, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")), oProject);
                oSystemsHashMap.Put(nId, oObject);

                oObject.Load(oQuery);
                oQuery.Close();
            }

            return oObject;
        }
        /// <summary>
        /// Standard components linked to the folder's classification through
        /// tdb_standard_component_classification, ordered by name. There is no project filter. A
        /// load failure ends the loop with an error box and returns the items loaded so far.
        /// </summary>
        public virtual __Array GetStandardComponentsForComponentClassification(TdbComponentClassificationFolder oClassification)
        {
            if (Empty(oClassification))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empy oClassification");
                return new __Array();
            }
            SQLQuery oQuery = new SQLQuery($@" SELECT c.*, sup.name AS supplier_name, m.name AS manufacturer_name, sup.organization_no AS supplier_org_no, m.organization_no AS manufacturer_org_no 
 FROM tdb_standard_component c LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
 WHERE TRUE 
 AND EXISTS (SELECT * FROM tdb_standard_component_classification std_class 
             WHERE std_class.standard_component = c.id AND std_class.classification = ?)
 ORDER BY c.name", new __Array(new __Usual[] { oClassification.ClassificationId }), false);

            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }

            __Array components = new __Array();

            while (!oQuery.EOF)
            {
                TdbStandardComponent oComponent = new TdbStandardComponent((int)oQuery.FieldGetByName("id"), oProject);

                if (!oComponent.Load(oQuery))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    break;
                }
                AAdd(components, oComponent);
                oQuery.Skip();
            }
            oQuery.Close();
            return components;
        }
        /// <summary>
        /// Returns the standard component only when exactly one row has the guid. Zero or several
        /// matches, or a failed query, give null.
        /// </summary>
        public virtual TdbStandardComponent GetStandardComponentByGuid(string cGuid)
        {
            var oQuery = new SQLQuery($@" SELECT c.*, sup.name AS supplier_name, m.name AS manufacturer_name, sup.organization_no AS supplier_org_no, m.organization_no AS manufacturer_org_no 
 FROM tdb_standard_component c LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
 WHERE TRUE 
 AND guid = ? ", new __Array(new __Usual[] { cGuid }), false);

            if (!oQuery.Success || oQuery.RowCount != 1)
            {
                oQuery.Close();
                return null;
            }

            var oComponent = new TdbStandardComponent((int)oQuery.FieldGetByName("id"), oProject);

            if (!oComponent.Load(oQuery))
            {
                new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                return null;
            }

            return oComponent;
        }
        /// <summary>
        /// Standard components supplied or made by oSupplier. The id is passed twice for the two ?
        /// of the OR condition.
        /// </summary>
        public virtual __Array GetStandardComponentsForSupplier(Supplier oSupplier)
        {
            if (Empty(oSupplier))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empty supplier");
                return new __Array();
            }

            var oQuery = new SQLQuery($@" SELECT c.*, sup.name AS supplier_name, m.name AS manufacturer_name, sup.organization_no AS supplier_org_no, m.organization_no AS manufacturer_org_no 
 FROM tdb_standard_component c LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
 WHERE TRUE 
 AND (c.supplier = ? OR c.manufacturer = ?) 
 ORDER BY c.name", new __Array(new __Usual[] { oSupplier.ID, oSupplier.ID }), false);

            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }

            var components = new __Array();

            while (!oQuery.EOF)
            {
                var oComponent = new TdbStandardComponent((int)oQuery.FieldGetByName("id"), oProject);

                if (!oComponent.Load(oQuery))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    break;
                }
                AAdd(components, oComponent);
                oQuery.Skip();
            }

            oQuery.Close();
            return components;
        }
        /// <summary>
        /// A pure cache lookup that never queries the database. Gives null when the map was never
        /// created or the id is not cached. The combined searches depend on this to attach
        /// components only to systems they have just loaded.
        /// </summary>
        public virtual TdbSystem GetSystem(int nID)
        {
            if (Empty(oSystemsHashMap))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empty hash");
                return null;
            }
            return (TdbSystem)__Usual.ToObject(oSystemsHashMap.Get((uint)nID));
        }
        /// <summary>
        /// Collects the room's components first and then its systems, and sorts them all by Number.
        /// The systems are built directly instead of through CreateSystem, so they are fresh
        /// instances outside the system cache. A load failure returns what was gathered so far,
        /// unsorted. A failed system query returns an empty array, even when components were
        /// already loaded.
        /// </summary>
        public virtual __Array GetSystemAndComponentsForRoom(Room oRoom)
        {
            __Array aReturn;

            aReturn = new __Array();

            // The component query filters on room id alone. The system query below filters on both
            // project and room.
            SQLQuery oQueryComp = new SQLQuery(@" SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, 
 std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count  FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) 
 LEFT JOIN room r ON (r.id=c.room_id) LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl 
 WHERE (cl.classification=c.classification) 
 AND c.room_id=? 
 ORDER BY c.component_number", new __Array(new __Usual[] { oRoom.ID }), false);

            if (!oQueryComp.Success)
            {
                oQueryComp.Close();
                return new __Array();
            }

            while (!oQueryComp.EOF)
            {
                TdbComponent oComponent = new TdbComponent((int)oQueryComp.FieldGetByName("id"), oProject);

                if (!oComponent.Load(oQueryComp))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    oQueryComp.Close();
                    return aReturn;
                }
                AAdd(aReturn, oComponent);
                oQueryComp.Skip();
            }
            oQueryComp.Close();

            SQLQuery oQuerySys = new SQLQuery(@"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) 
 LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) 
 WHERE t.project_id=? 
 AND room_id=? 
 ORDER BY t.system_number", new __Array(new __Usual[] { oProject.Number, oRoom.ID }), false);
            if (!oQuerySys.Success)
            {
                oQuerySys.Close();
                return new __Array();
            }
            while (!oQuerySys.EOF)
            {
                var oSystem = new TdbSystem(oQuerySys.FieldGetByName("id"), Library_XSharp.Functions.FromDBToString(oQuerySys.FieldGetByName("name")), oProject);

                if (!oSystem.Load(oQuerySys))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load system. ").Show();
                    oQuerySys.Close();
                    return aReturn;
                }
                AAdd(aReturn, oSystem);
                oQuerySys.Skip();
            }
            oQuerySys.Close();
            // NumberOrderCodeblock compares the Number of each item, which puts components and
            // systems into one ascending sequence.
            ASort(aReturn, __Usual._NIL, __Usual._NIL, new NumberOrderCodeblock());
            return aReturn;
        }
        /// <summary>
        /// Systems whose own supplier or manufacturer is oSupplier, within the project. Parameters
        /// follow the placeholder order: project, then the supplier id twice.
        /// </summary>
        public virtual __Array GetSystemsForSupplier(Supplier oSupplier)
        {
            var cQuery = "";
            // Systems are created through the project's manager instance, so they land in that
            // manager's system cache.
            var mgr = (TdbManager)oProject.TdbManager;

            if (Empty(oSupplier))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empy supplier");
                return new __Array();
            }

            cQuery = @"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) 
 LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) 
 WHERE t.project_id=? 
 AND (t.supplier = ? OR t.manufacturer = ?) 
 ORDER BY system_number ";

            __Array aPars = new __Array(new __Usual[] { oProject.Number, oSupplier.ID, oSupplier.ID });
            SQLQuery oQuery = new SQLQuery(cQuery, aPars, false);

            __Array oResult = new __Array();

            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }
            while (!oQuery.EOF)
            {
                AAdd(oResult, mgr.CreateSystem(oQuery));
                oQuery.Skip();
            }

            oQuery.Close();

            return oResult;
        }
        /// <summary>
        /// Loads interval options, staff and control options once. The read flag is set first, so
        /// if any of the three queries fails, the method returns and the remaining lists stay unset
        /// until the object is recreated. Each list is ordered by its value column.
        /// </summary>
        public virtual void LoadMaintenanceOptions(params __Usual[] args)
        {
            if (lMaintenanceOptionsRead)
            {
                return;
            }
            lMaintenanceOptionsRead = true;
            aMaintenanceIntervalOptions = new __Array();
            var oQuery1 = new SQLQuery("SELECT * FROM tdb_maintenance_interval_option ORDER BY value", new __Array(), false);
            if (!oQuery1.Success)
            {
                oQuery1.Close();
                return;
            }
            while (!oQuery1.EOF)
            {
                // Each interval option becomes {label, value as string}. For example, label
                // "Monthly" with value 30 gives {"Monthly", "30"}.
                AAdd(aMaintenanceIntervalOptions, new __Array(new __Usual[] { oQuery1.FieldGetByName("label"), AsString(oQuery1.FieldGetByName("value")) }));
                oQuery1.Skip();
            }
            oQuery1.Close();
            aMaintenanceStaffs = new __Array();
            oQuery1 = new SQLQuery("SELECT * FROM tdb_maintenance_staff ORDER BY value", new __Array(), false);
            if (!oQuery1.Success)
            {
                oQuery1.Close();
                return;
            }
            while (!oQuery1.EOF)
            {
                AAdd(aMaintenanceStaffs, AsString(oQuery1.FieldGetByName("value")));
                oQuery1.Skip();
            }
            oQuery1.Close();
            aMaintenanceInternalControlOptions = new __Array();
            oQuery1 = new SQLQuery("SELECT * FROM tdb_maintenance_control_option ORDER BY value", new __Array(), false);
            if (!oQuery1.Success)
            {
                oQuery1.Close();
                return;
            }
            while (!oQuery1.EOF)
            {
                AAdd(aMaintenanceInternalControlOptions, Library_XSharp.Functions.FromDBToString(oQuery1.FieldGetByName("value")));
                // When several rows are flagged is_default, the last one read wins, because each
                // match overwrites the field.
                if (Library_XSharp.Functions.FromDBToLogic(oQuery1.FieldGetByName("is_default")))
                {
                    cDefaultMaintenanceInternalControlOption = Library_XSharp.Functions.FromDBToString(oQuery1.FieldGetByName("value"));
                }
                oQuery1.Skip();
            }
            oQuery1.Close();
        }
        /// <summary>
        /// Builds the contract, location and status lists and the default contract no for the
        /// current database user, then sets lValid. The contract steps run even when their queries
        /// fail. A failed location or status query returns before lValid is set, so every query
        /// repeats on the next access.
        /// </summary>
        public virtual void MakeValid(params __Usual[] args)
        {
            SQLQuery oQuery;
            uint nI;
            uint nLen;
            bool lFound;
            string cOut = "";
            string cNo = "";

            if (lValid)
            {
                return;
            }
            aContracts = new __Array();
            // The first half of the union returns the contracts the user is mapped to, flagged
            // limited. The second half returns all project contracts, but only when the user has
            // no mapping in this project. The project number is passed twice for the two project ?
            // placeholders.
            oQuery = new SQLQuery("SELECT c.no, c.name, true as limited " +
                    "FROM tdb_contract c " +
                    "JOIN tdb_contract_user_map m ON (c.no=m.contract_no AND c.project_id = m.project_id)" +
                    "WHERE m.username = CURRENT_USER AND c.project_id=? " +
                    "UNION ALL " +
                    "SELECT c.no, c.name, FALSE AS limited " +
                    "FROM tdb_contract c " +
                    "WHERE c.project_id=? " +
                    "AND NOT EXISTS (SELECT * FROM tdb_contract_user_map m2 WHERE m2.username = CURRENT_USER AND m2.project_id=c.project_id) " +
                    "ORDER BY 1,2", new __Array(new __Usual[] { oProject.Number, oProject.Number }), false);
            if (oQuery.Success)
            {
                while (!oQuery.EOF)
                {
                    cOut = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
                    cNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no"));
                    lUserLimitedContracts = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("limited"));
                    // Display text is "no - name", or just the no when the name is empty. For
                    // example, no "10" with name "Pipes" gives {"10 - Pipes", "10"}, and no "10"
                    // with no name gives {"10", "10"}.
                    AAdd(aContracts, new __Array(new __Usual[] { cNo + (!Empty(cOut) ? " - " + cOut : ""), cNo }));
                    oQuery.Skip();
                }
                if (!lUserLimitedContracts)
                {
                    // ASize grows the array by one, AIns shifts the entries down from position 1,
                    // and slot 0 then takes the blank entry. Unlimited users can therefore choose
                    // no contract.
                    ASize(aContracts, ALen(aContracts) + 1);
                    AIns(aContracts, 1);
                    aContracts[0] = new __Array(new __Usual[] { "", "" });
                }
            }
            oQuery.Close();
            aAllContracts = new __Array();
            oQuery = new SQLQuery("SELECT no, name FROM tdb_contract WHERE project_id=? ORDER BY no, name", new __Array(new __Usual[] { oProject.Number }), false);
            if (oQuery.Success)
            {
                while (!oQuery.EOF)
                {
                    cOut = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
                    cNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no"));
                    AAdd(aAllContracts, new __Array(new __Usual[] { cNo + (!Empty(cOut) ? " - " + cOut : ""), cNo }));
                    oQuery.Skip();
                }
            }
            oQuery.Close();
            // A limited user with exactly one contract always gets that contract as the default,
            // and any stored preference is not read.
            if (lUserLimitedContracts && ALen(aContracts) == 1U)
            {
                cDefaultContractNo = (string)((IIndexer)__Usual.ToObject(aContracts[0]))[1];
            }
            else
            {
                // Otherwise the default comes from the user's saved preference for this project,
                // if one exists.
                oQuery = new SQLQuery("SELECT value FROM user_preference WHERE key=? AND project_id=? AND username=CURRENT_USER", new __Array(new __Usual[] { "midafen-default-contract-no", oProject.Number }), false);
                if (oQuery.Success && !oQuery.EOF)
                {
                    cDefaultContractNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("value"));
                    if (!Empty(cDefaultContractNo))
                    {
                        lFound = false;
                        nLen = ALen(aContracts);
                        for (nI = 1; nI <= nLen; nI++)
                        {
                            // The stored default must be one of the contract numbers in Contracts.
                            if ((__Usual)cDefaultContractNo == ((IIndexer)__Usual.ToObject(aContracts[(int)nI - 1]))[1])
                            {
                                lFound = true;
                                break;
                            }
                        }
                        // A stored default that no longer matches any permitted contract is
                        // dropped, and its preference row is deleted so it is not read again.
                        if (!lFound)
                        {
                            cDefaultContractNo = "";
                            SQLQuery oDeleteQuery = new SQLQuery("DELETE FROM user_preference WHERE key=? AND project_id=? AND username=CURRENT_USER", new __Array(new __Usual[] { "midafen-default-contract-no", oProject.Number }), false);
                            oDeleteQuery.Close();
                        }
                    }
                }
                oQuery.Close();
            }
            // Locations are not filtered by project.
            oQuery = new SQLQuery("SELECT * FROM tdb_location ORDER BY no ", null, false);
            if (!oQuery.Success)
            {
                return;
            }
            aLocations = new __Array();
            while (!oQuery.EOF)
            {
                cNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no"));
                cOut = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
                AAdd(aLocations, new __Array(new __Usual[] { cNo + (!Empty(cOut) ? " - " + cOut : ""), cNo }));
                oQuery.Skip();
            }
            oQuery.Close();
            oQuery = new SQLQuery("SELECT * FROM tdb_element_status ORDER BY status ", null, false);
            if (!oQuery.Success)
            {
                return;
            }
            aElementStatusOptions = new __Array();
            while (!oQuery.EOF)
            {
                AAdd(aElementStatusOptions, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("status")));
                oQuery.Skip();
            }
            oQuery.Close();
            // Reached only when both the location and status queries succeeded.
            lValid = true;
        }
        /// <summary>
        /// Only removes the system from the cache, and logs an error when the cache was never
        /// created. The database is not touched.
        /// </summary>
        public virtual void RemoveSystem(uint nID)
        {
            if (Empty(oSystemsHashMap))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: empty hash");
                return;
            }
            oSystemsHashMap.Remove(nID);
        }
        /// <summary>
        /// Dispatches an advanced search by the alias prefixes in the where part. Conditions on
        /// both ONLY_SYS. and ONLY_COMP. columns are rejected with an error box. Only one prefix
        /// searches that kind of item alone. Neither prefix runs both searches and merges the
        /// results into one list sorted by Number.
        /// </summary>
        public virtual __Array SearchAdvanced(SearchViewWindowResult oRes)
        {
            __Array systems;
            __Array aReturn;
            TdbSystem oSys;
            TdbComponent oComp;
            uint nI;
            uint nLen;
            bool lSys;
            bool lComp;

            if (Empty(oRes))
            {
                return new __Array();
            }
            // At2 returns 0 when the prefix does not occur, so any other value means a system-only
            // column is used.
            lSys = XSharp.Core.Functions.At2("ONLY_SYS.", oRes.WherePart) != 0;
            lComp = XSharp.Core.Functions.At2("ONLY_COMP.", oRes.WherePart) != 0;
            if (lSys && lComp)
            {
                new ErrorBox(__Usual._NIL, Language.GetLang("LANG_MIDAFEN_CAN_NOT_SEARCH_BOTH_FIELDS_ONLY_FOR_SYSTEM_AND_COMPONENT")).Show();
                return new __Array();
            }
            if (lComp)
            {
                aReturn = SearchComponentsAdvanced(oRes);
                return aReturn;
            }
            if (lSys)
            {
                aReturn = SearchSystemsAdvanced(oRes);
                return aReturn;
            }

            // The system search goes through CreateSystem, so every system found is cached. This
            // is what lets GetSystem find it below.
            systems = SearchSystemsAdvanced(oRes);
            aReturn = SearchComponentsAdvanced(oRes);
            // Because we assign a copy of system to the component the change will not be reflected in the initial systems
            ASend(systems, "clearComponents");

            nLen = ALen(aReturn);
            for (nI = 1; nI <= nLen; nI++)
            {
                oComp = (TdbComponent)__Usual.ToObject(aReturn[(int)nI - 1]);
                // Components whose system was not among the search hits are not in the cache. They
                // stay in the result but are attached to no system.
                oSys = GetSystem(oComp.SystemID);
                if (!Empty(oSys))
                {
                    oSys.AddComponent(oComp);
                }
            }

            // The systems are appended after the components, and the sort then interleaves both by
            // Number.
            Library_XSharp.Functions.AAppend(aReturn, systems);
            ASort(aReturn, __Usual._NIL, __Usual._NIL, new NumberOrderCodeblock());
            return aReturn;
        }
        /// <summary>
        /// Trims the four inputs, requires at least one of them, and builds a DbFilter. Name and
        /// number match anywhere in the text through the surrounding "*" wildcards. The room value
        /// is checked against three room columns. The contract no gets no wildcards. The flag
        /// chooses whether the conditions are joined with OR or with AND.
        /// </summary>
        public virtual __Array SearchComponents(string cNumber, string cName, string cRoom, string cContract, uint nMaxHits, bool lSearchOnlyEditable, bool lOrContitionSearch)
        {
            __Array aReturn;
            SQLQuery oQuery;
            string cSQL = "";
            __Array aParam;
            TdbComponent oObj;
            DbFilter oFilter = new DbFilter();

            cNumber = XSharp.Core.Functions.AllTrim(cNumber);
            cName = XSharp.Core.Functions.AllTrim(cName);
            cRoom = XSharp.Core.Functions.AllTrim(cRoom);
            cContract = XSharp.Core.Functions.AllTrim(cContract);

            if (!_ValidateSearchOptions(new __Array(new __Usual[] { cNumber, cName, cRoom, cContract })))
            {
                return new __Array();
            }
            if (!Empty(cName))
            {
                oFilter.AddStringFilter("c.name", "*" + cName + "*");
            }
            if (!Empty(cNumber))
            {
                oFilter.AddStringFilter("c.component_number", "*" + cNumber + "*");
            }
            if (!Empty(cRoom))
            {
                oFilter.Add(cRoom, __Usual._NIL, new __Array(new __Usual[] { "r.room_func_no", "r.arcitect_no", "r.user_room_no" }), false);
            }
            if (!Empty(cContract))
            {
                oFilter.AddStringFilter("c.contract_no", cContract);
            }

            cSQL = @" SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, 
 std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count  FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) 
 LEFT JOIN room r ON (r.id=c.room_id) LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl 
 WHERE (cl.classification=c.classification) 
 AND ";
            // The filter clause comes straight after "AND", so its placeholders come first in the
            // statement, before the project ?.
            if (lOrContitionSearch)
            {
                cSQL += oFilter.GetWhereClauseOR();
            }
            else
            {
                cSQL += oFilter.GetWhereCondition();
            }
            cSQL += " AND c.project_id=? ";
            if (lSearchOnlyEditable)
            {
                cSQL += " AND can_user_edit_in_tdb_contract(c.contract_no, c.project_id) IS TRUE ";
            }
            cSQL += " ORDER BY c.component_number";
            // Parameter order follows the statement: filter values, then project number, then the
            // optional limit.
            aParam = oFilter.GetParams();

            // add in params
            AAdd(aParam, oProject.Number);
            // Last param
            if (nMaxHits > 0U)
            {
                cSQL += " LIMIT ?";
                AAdd(aParam, nMaxHits);
            }

            oQuery = new SQLQuery(cSQL, aParam, false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }
            aReturn = new __Array();
            while (!oQuery.EOF)
            {
                oObj = new TdbComponent((int)oQuery.FieldGetByName("id"), oProject);
                if (!oObj.Load(oQuery))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    break;
                }

                AAdd(aReturn, oObj);
                oQuery.Skip();
            }
            oQuery.Close();
            return aReturn;
        }
        /// <summary>
        /// Runs a search built in the search window against components. COMMON. and ONLY_COMP.
        /// become the c. alias, the spes_ names become the component's columns, and the
        /// dynamic-data function name is replaced by the component variant. Example: a where part
        /// "COMMON.status = ?" becomes "c.status = ?".
        /// </summary>
        public virtual __Array SearchComponentsAdvanced(SearchViewWindowResult oRes)
        {
            __Array aReturn;
            SQLQuery oQuery;
            string cWherePart = "";
            string cFromPart = "";
            __Array aParam;
            TdbComponent oObj;

            if (Empty(oRes))
            {
                return new __Array();
            }

            aReturn = new __Array();
            cWherePart = oRes.WherePart;

            cWherePart = StrTran(cWherePart, "COMMON.", "c.");
            cWherePart = StrTran(cWherePart, "ONLY_COMP.", "c.");

            cFromPart = oRes.FromPart;
            cFromPart = StrTran(cFromPart, "COMMON.", "c.");
            cFromPart = StrTran(cFromPart, "TdbSearchDynDataAttribute(", "get_all_tdb_comp_data_in_project(");
            cWherePart = StrTran(cWherePart, "spes_tfm_no", "c.component_number");
            // For components, the standard component's manufacturer takes precedence over the
            // component's own one, as in the displayed column.
            cWherePart = StrTran(cWherePart, "spes_manufacturer_name", "COALESCE(std_man.name, m.name)");
            cWherePart = StrTran(cWherePart, "spes_supplier_name", "COALESCE(std_sup.name, sup.name)");

            // cFromPart is placed right after the system join, and LeftFromPart after the
            // classification table. Both come before the WHERE clause, so their parameters must
            // come first.
            string cSQL = @" SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, 
 std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count  FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) " + cFromPart + @"
 LEFT JOIN room r ON (r.id=c.room_id) LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl " + oRes.LeftFromPart + @"
 WHERE (cl.classification=c.classification) 
 AND c.project_id=? AND " + cWherePart +
" ORDER BY c.component_number";

            // These parameters are appended onto a copy of oRes.FromParams.
            aParam = AClone(oRes.FromParams);
            // Order matches the placeholders: FROM part values, then left-from values, then the
            // project number, then the where values.
            Library_XSharp.Functions.AAppend(aParam, oRes.LeftFromParams);
            AAdd(aParam, oProject.Number);
            Library_XSharp.Functions.AAppend(aParam, oRes.WhereParams);
            oQuery = new SQLQuery(cSQL, aParam, false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }

            aReturn = new __Array();
            while (!oQuery.EOF)
            {
                oObj = new TdbComponent((int)oQuery.FieldGetByName("id"), oProject);
                if (!oObj.Load(oQuery))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    break;
                }

                AAdd(aReturn, oObj);
                oQuery.Skip();
            }

            oQuery.Close();
            return aReturn;
        }
        /// <summary>
        /// Runs the simple system and component searches with the same inputs and attaches each
        /// found component to its cached system. The result holds components and systems sorted by
        /// Number. nMaxHits applies to each search separately, so nMaxHits 50 can return up to 100
        /// items.
        /// </summary>
        public virtual __Array SearchComponentsAndSystems(string cNumber, string cName, string cRoom, string cContract, uint nMaxHits, bool lSearchOnlyEditable, bool lOrContitionSearch)
        {
            // The inputs are checked here before trimming, and SearchSystems and SearchComponents
            // trim and check them again.
            if (!_ValidateSearchOptions(new __Array(new __Usual[] { cNumber, cName, cRoom, cContract })))
            {
                return new __Array();
            }

            // Systems are searched first so that they are in the cache when the components look up
            // their systems with GetSystem.
            __Array systems = SearchSystems(cNumber, cName, cRoom, cContract, nMaxHits, lSearchOnlyEditable, lOrContitionSearch);
            __Array comps = SearchComponents(cNumber, cName, cRoom, cContract, nMaxHits, lSearchOnlyEditable, lOrContitionSearch);

            // Because we assign a copy of system to the component the change will not be reflected in the initial systems
            ASend(systems, "clearComponents");

            uint nI;
            var nLen = ALen(comps);
            for (nI = 1; nI <= nLen; nI++)
            {
                TdbComponent oComp = (TdbComponent)__Usual.ToObject(comps[(int)nI - 1]);
                TdbSystem oSys = GetSystem(oComp.SystemID);
                if (!Empty(oSys))
                {
                    oSys.AddComponent(oComp);
                }
            }

            Library_XSharp.Functions.AAppend(comps, systems);
            ASort(comps, __Usual._NIL, __Usual._NIL, new NumberOrderCodeblock());
            return comps;
        }
        /// <summary>
        /// Matches one term anywhere in name, description, product name, trade number, supplier
        /// name or manufacturer name, joined with OR. There is no project filter. The filter's
        /// parameters come first, then the optional limit.
        /// </summary>
        public virtual __Array SearchStandardComponents(string cSearchQuery, uint nMaxHits)
        {
            __Array aReturn;
            SQLQuery oQuery;
            string cSQL = "";
            __Array aParam;
            TdbStandardComponent oObj;
            DbFilter oFilter = new DbFilter();

            cSearchQuery = XSharp.Core.Functions.AllTrim(cSearchQuery);

            if (!_ValidateSearchOptions(new __Array(new __Usual[] { cSearchQuery })))
            {
                return new __Array();
            }
            oFilter.AddStringFilterMultiple(new __Array(new __Usual[] { "c.name", "c.description", "c.product_name", "c.alternative_no", "sup.name", "m.name" }), "*" + cSearchQuery + "*");
            cSQL = " SELECT c.*, sup.name AS supplier_name, m.name AS manufacturer_name, sup.organization_no AS supplier_org_no, m.organization_no AS manufacturer_org_no " +
                " FROM tdb_standard_component c " +
                " LEFT JOIN supplier sup ON sup.supplier_id=c.supplier " +
                " LEFT JOIN supplier m ON m.supplier_id=c.manufacturer " +
                " WHERE TRUE " +
                " AND " + oFilter.GetWhereClauseOR() +
                " ORDER BY c.name";
            aParam = oFilter.GetParams();
            if (nMaxHits > 0U)
            {
                cSQL += " LIMIT ?";
                AAdd(aParam, nMaxHits);
            }
            oQuery = new SQLQuery(cSQL, aParam, false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }
            aReturn = new __Array();
            while (!oQuery.EOF)
            {
                oObj = new TdbStandardComponent((int)oQuery.FieldGetByName("id"), oProject);
                if (!oObj.Load(oQuery))
                {
                    new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
                    break;
                }
                AAdd(aReturn, oObj);
                oQuery.Skip();
            }
            oQuery.Close();
            return aReturn;
        }
        /// <summary>
        /// The same input handling as SearchComponents, applied to system columns through the t.
        /// alias. Results pass through CreateSystem, so every hit is cached.
        /// </summary>
        public virtual __Array SearchSystems(string cNumber, string cName, string cRoom, string cContract, uint nMaxHits, bool lSearchOnlyEditable, bool lOrContitionSearch)
        {
            __Array aReturn;
            SQLQuery oQuery;
            string cQuery = "";
            __Array aParams;
            DbFilter oFilter = new DbFilter();

            cNumber = XSharp.Core.Functions.AllTrim(cNumber);
            cName = XSharp.Core.Functions.AllTrim(cName);
            cRoom = XSharp.Core.Functions.AllTrim(cRoom);
            cContract = XSharp.Core.Functions.AllTrim(cContract);

            if (!_ValidateSearchOptions(new __Array(new __Usual[] { cNumber, cName, cRoom, cContract })))
            {
                return new __Array();
            }
            if (!Empty(cName))
            {
                oFilter.AddStringFilter("t.name", "*" + cName + "*");
            }
            if (!Empty(cNumber))
            {
                oFilter.AddStringFilter("t.system_number", "*" + cNumber + "*");
            }

            if (!Empty(cRoom))
            {
                oFilter.Add(cRoom, __Usual._NIL, new __Array(new __Usual[] { "r.room_func_no", "r.arcitect_no", "r.user_room_no" }), false);
            }
            if (!Empty(cContract))
            {
                oFilter.AddStringFilter("t.contract_no", cContract);
            }
            // Here "t.project_id=?" comes before the filter clause, so the project number must be
            // the first parameter.
            cQuery = @"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) 
 LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) 
 WHERE t.project_id=? " +
                        "AND ";
            if (lOrContitionSearch)
            {
                cQuery += oFilter.GetWhereClauseOR();
            }
            else
            {
                cQuery += oFilter.GetWhereCondition();
            }
            if (lSearchOnlyEditable)
            {
                cQuery += " AND can_user_edit_in_tdb_contract(t.contract_no, t.project_id) IS TRUE ";
            }
            cQuery += " ORDER BY system_number ";

            aParams = oFilter.GetParams();
            // Project no first in parameters
            ASize(aParams, ALen(aParams) + 1);
            // AIns inserts at 1-based position 1 after ASize has made room, so the project number
            // lands in slot 0.
            AIns(aParams, 1);
            aParams[0] = oProject.Number;

            // Max number
            if (nMaxHits > 0U)
            {
                cQuery += " LIMIT ?";
                AAdd(aParams, nMaxHits);
            }
            aReturn = new __Array();
            oQuery = new SQLQuery(cQuery, aParams, false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return new __Array();
            }
            while (!oQuery.EOF)
            {
                AAdd(aReturn, CreateSystem(oQuery));
                oQuery.Skip();
            }

            oQuery.Close();
            return aReturn;
        }
        /// <summary>
        /// Loads every system of the project into the cache through CreateSystem. Returns an empty
        /// list when the query fails.
        /// </summary>
        public virtual ArrayList GetAllSystems()
        {
            string cQuery = @"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) 
 LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) 
 WHERE t.project_id=? " +
                         " ORDER BY system_number ";
            __Array aParams = new __Array(new __Usual[] { oProject.Number });

            var results = new ArrayList();

            SQLQuery oQuery = new SQLQuery(cQuery, aParams, false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return results;
            }
            while (!oQuery.EOF)
            {
                results.Add(CreateSystem(oQuery));
                oQuery.Skip();
            }

            oQuery.Close();
            return results;
        }
        /// <summary>
        /// Matches classification_id exactly, with no filter text or recursion, unlike
        /// GetSystemsByClassification, which goes through the tdb_systems SQL function.
        /// </summary>
        public virtual List<TdbSystem> GetSystemsByClassificationId(int nId)
        {
            string cQuery = @"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) 
 LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) 
 WHERE t.project_id=? " +
                         " AND t.classification_id=? ORDER BY system_number ";

            var results = new List<TdbSystem>();

            SQLQuery oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { oProject.Number, nId }), false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return results;
            }
            while (!oQuery.EOF)
            {
                results.Add(CreateSystem(oQuery));
                oQuery.Skip();
            }

            oQuery.Close();
            return results;
        }

        /// <summary>
        /// Built once and cached for the object's lifetime. The table is keyed by classification
        /// code and is not filtered by project. Hashtable.Add throws on a duplicate key, so two
        /// rows with the same classification would fail the load. A failed query leaves an empty
        /// table cached.
        /// </summary>
        public virtual Hashtable GetComponentClassificationRecordsHashTable()
        {
            if (oComponentClassificationHashTable is null)
            {
                // Load the primary data into memory
                oComponentClassificationHashTable = new Hashtable();
                SQLQuery oQuery1;
                oQuery1 = new SQLQuery("SELECT * FROM tdb_component_classification ORDER BY classification, name", new __Array(), false);
                if (oQuery1.Success)
                {
                    while (!oQuery1.EOF)
                    {

                        var newItem = new TdbComponentClassificationRecord(1, oProject);
                        newItem.Load(oQuery1);
                        oComponentClassificationHashTable.Add(newItem.Classification, newItem);
                        oQuery1.Skip(1);
                    }
                }
                oQuery1.Close();
            }
           
            return oComponentClassificationHashTable;
        }

        /// <summary>
        /// Suggests system classifications for a set of component classification codes. A system
        /// classification scores one point per distinct requested code that suggests it, and
        /// results are ordered by score, highest first, then by system number. An empty array
        /// returns an empty list without a query.
        /// </summary>
        public virtual ArrayList GetSystemClassificationSuggestions(string[] forComponentsClassificationCodes)
        {
            var oList = new ArrayList();
            if(forComponentsClassificationCodes.Length == 0) return oList;
            var loader = new TdbSystemClassificationLevelItemFactory();
            String sql = "";
            //order by number or by number of components? Both, by number of components, first.
            sql = "SELECT id, coalesce(parent, -1) as parent, name, description, guid, system_number, 0 as noSystems FROM tdb_system_classification c, " +
                " (SELECT system_classification, count(*) as score " +
                "   FROM (SELECT distinct system_classification, component_classification FROM tdb_system_component_classification_suggestion WHERE {0}) d GROUP BY 1) suggestion " +
                "WHERE suggestion.system_classification = c.id ORDER BY suggestion.score DESC, system_number";

            String whereClaus = "";
            __Array aParams = new __Array();
            // One placeholder is built per code. For example, codes {"A", "B"} give "
            // component_classification = ? OR  component_classification = ?" with the parameters
            // "A" and "B".
            for(uint i = 1, j= (uint) forComponentsClassificationCodes.Length ; i <= j; i++)
            {
                whereClaus = whereClaus + (i>1 ? " OR " : "") + " component_classification = ?";
                AAdd(aParams, forComponentsClassificationCodes[i-1]);
            }

            SQLQuery oQuery1 = new SQLQuery(string.Format(sql, whereClaus), aParams, false);
            if (oQuery1.Success)
            {
                while (!oQuery1.EOF)
                {
                    var item = (TdbSystemClassification)loader.Create(oQuery1, oProject);
                    item.Load(oQuery1);
                    oList.Add(item);
                    oQuery1.Skip(1);
                }
            }
            oQuery1.Close();

            return oList;
         }

        /// <summary>
        /// Built once from the loader's query for this project and keyed by system number.
        /// Duplicate numbers would make Hashtable.Add throw.
        /// </summary>
        public virtual Hashtable GetSystemClassificationsHashTable()
        {
            if(oSystemClassificationHashTable is null)
            {
                // Load the primary data into memory
                oSystemClassificationHashTable = new Hashtable();
                var loader = new TdbSystemClassificationLevelItemFactory();
                SQLQuery oQuery1;
                oQuery1 = new SQLQuery(loader.Query, new __Array(new __Usual[] { oProject.Number }), false);
                if (oQuery1.Success)
                {
                    while (!oQuery1.EOF)
                    {
                        var newItem = (TdbSystemClassification)loader.Create(oQuery1, oProject);
                        newItem.Load(oQuery1);
                        oSystemClassificationHashTable.Add(newItem.Number, newItem);
                        oQuery1.Skip(1);
                    }
                }
                oQuery1.Close();
            }

            return oSystemClassificationHashTable;
        }

        /// <summary>
        /// The system counterpart of SearchComponentsAdvanced. Aliases are rewritten to t., the
        /// dynamic-data function becomes the system variant, and the manufacturer and supplier
        /// names map to the system's own joins.
        /// </summary>
        public virtual __Array SearchSystemsAdvanced(SearchViewWindowResult oRes)
        {
            __Array aReturn;
            SQLQuery oQuery1;
            string cQuery = "";
            string cWherePart = "";
            string cFromPart = "";
            __Array aParams;

            if (Empty(oRes))
            {
                return new __Array();
            }

            aReturn = new __Array();

            cWherePart = oRes.WherePart;
            cWherePart = StrTran(cWherePart, "COMMON.", "t.");
            cWherePart = StrTran(cWherePart, "ONLY_SYS.", "t.");
            cFromPart = oRes.FromPart;
            cFromPart = StrTran(cFromPart, "COMMON.", "t.");
            cFromPart = StrTran(cFromPart, "TdbSearchDynDataAttribute(", "get_all_tdb_sys_data_in_project(");
            cWherePart = StrTran(cWherePart, "spes_tfm_no", "t.system_number");
            cWherePart = StrTran(cWherePart, "spes_manufacturer_name", "m.name");
            cWherePart = StrTran(cWherePart, "spes_supplier_name", "sup.name");

            cQuery = @"SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) " +
                        cFromPart +
                        " LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) " + oRes.LeftFromPart +
                        " WHERE t.project_id=?  AND " + cWherePart;

            cQuery += " ORDER BY system_number ";

            // Appended onto a copy of oRes.FromParams. The combined search calls
            // this before the component search with the same oRes.
            aParams = AClone(oRes.FromParams);
            Library_XSharp.Functions.AAppend(aParams, oRes.LeftFromParams);
            AAdd(aParams, oProject.Number);
            Library_XSharp.Functions.AAppend(aParams, oRes.WhereParams);
            aReturn = new __Array();
            oQuery1 = new SQLQuery(cQuery, aParams, false);
            if (!oQuery1.Success)
            {
                oQuery1.Close();
                return new __Array();
            }
            while (!oQuery1.EOF)
            {
                AAdd(aReturn, CreateSystem(oQuery1));
                oQuery1.Skip();
            }

            oQuery1.Close();
            return aReturn;
        }



        #endregion METHODS

        #region IFC METHODS
        /**
         * Use this method to clear store beacuse new file is used.
         */
        public virtual void ClearIfcCache()
        {
            // Dropping the dictionary makes the next ComponentToGuidsMap read reload every
            // mapping.
            componentToGuidsDictionary = null;
        }
        /// <summary>
        /// Refreshes the GUID lists of the given components only. Does nothing when no cache is
        /// loaded, because the next full load will include these components anyway. Each listed id
        /// is removed and then reloaded in one query. If that query fails, the whole cache is
        /// dropped, so stale partial data is not kept.
        /// </summary>
        public virtual void ClearIfcCache(__Array aItems)
        {

            if (Empty(componentToGuidsDictionary))
            {
                return;
            }

            int count = (int)ALen(aItems);
            DBItem oItem;
            string ids = "";
            for (int i = 1; i <= count; i++)
            {
                oItem = (DBItem)__Usual.ToObject(aItems[i - 1]);
                if (componentToGuidsDictionary.ContainsKey(oItem.ID))
                {
                    componentToGuidsDictionary.Remove(oItem.ID);
                }
                // The ids are joined with commas. For example, items with ids 5 and 9 give "5,9,",
                // which is trimmed to "5,9" for the IN list.
                ids = ids + (oItem.ID).ToString() + ",";

            }
            //remover trailing ,
            if (ids.Length == 0) return;
            ids = ids.Substring(0, ids.Length - 1);
            SQLQuery oQuery1 = new SQLQuery("SELECT * FROM tdb_component_import_instances WHERE component IN (" + ids + ") ORDER BY component", new __Array(), false);
            if (!oQuery1.Success)
            {
                oQuery1.Close();
                ClearIfcCache();
                return;
            }
            RefreshIfcCacheWithQuery(oQuery1);
            oQuery1.Close();
        }

        /// <summary>
        /// Groups consecutive rows by component into the cache. The rows must be ordered by
        /// component, or one component's GUIDs would be split into several groups. Example: rows
        /// (5, g1), (5, g2), (9, g3) give {5: [g1, g2], 9: [g3]}.
        /// </summary>
        private void RefreshIfcCacheWithQuery(SQLQuery oQuery)
        {
            if (componentToGuidsDictionary is null)
            {
                return;
            }
            int lastId = -1;
            List<string> idList = new System.Collections.Generic.List<string>();
            while (!oQuery.EOF)
            {
                int currentId = oQuery.FieldGetIntByName("component");
                // The lastId > 0 check stops the empty starting list from being stored when the
                // first row is read.
                if (currentId != lastId && lastId > 0)
                {
                    // Dictionary.Add throws if the id is already present. ClearIfcCache(aItems)
                    // removes the ids before reloading them for this reason.
                    componentToGuidsDictionary.Add(lastId, idList);
                    idList = new System.Collections.Generic.List<string>();
                }
                lastId = currentId;
                idList.Add(oQuery.FieldGetStringByName("instance_guid"));
                oQuery.Skip();
            }
            //last element
            if (idList.Count > 0)
            {
                componentToGuidsDictionary.Add(lastId, idList);
            }

        }
        #endregion

        /// <summary>
        /// A two-argument sort block that orders any objects with a Number property. This lets
        /// ASort sort components and systems together.
        /// </summary>
        private sealed class NumberOrderCodeblock : Codeblock
        {
            public NumberOrderCodeblock() : base(2)
            {
            }

            public override __Usual Eval(params __Usual[] args)
            {
                // Number is read late-bound through IVarGet, and returning true when the first is
                // smaller sorts the array in ascending order.
                return IVarGet(__Usual.ToObject(args[0]), "Number") < IVarGet(__Usual.ToObject(args[1]), "Number");
            }
        }
    }

}
