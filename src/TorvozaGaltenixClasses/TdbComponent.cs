/*
 * Keeps one tdb_component row in memory: Load fills the fields from a wide joined query, the
 * property setters set lHasChanged only when a value really changes, and Save inserts, deletes or
 * updates the row according to the lNew, lDeleted and lHasChanged flags. A nonzero standard
 * component id changes the manufacturer, supplier, product and alternative-number getters to
 * return the linked standard's values, and makes Save write empty or zero local values for those
 * columns. Changing the classification, run number, system or uniqueness sets
 * lReloadNumberAfterUpdate, so the next successful update reads back the component number that the
 * database computes. Copying, relations, specification transfer, standard/unique switching and
 * import-guid mapping go through further queries and database functions. When Load is given a
 * caller's query it reads the current row and leaves the query open, so the caller can keep
 * stepping through rows.
 */
using System.Collections;
using System.Text;
using XSharp;
using VO;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Fields used here but not declared here, such as nID, cName, lNew, lDeleted, lHasChanged,
    /// lEditable and the local manufacturer and supplier fields, come from the TdbAbstractComponent
    /// base chain.
    /// </summary>
    public class TdbComponent : TdbAbstractComponent
    {
        /// <summary>
        /// MakeStandard passes this value as the style argument of a TextBox and compares that
        /// box's Show result with MessageBoxReplyYes to decide whether to go on.
        /// </summary>
        private const int MessageBoxYesNo = 4;
        private const int MessageBoxReplyYes = 6;

        /// <summary>
        /// Holds the quantity column. Setting IsTypeUnique to false resets it to 0 and clears the
        /// unit.
        /// </summary>
        protected int nQuantity;
        /// <summary>
        /// Mirrors the is_unique column. The public IsTypeUnique is its negation. The constructor
        /// sets it to true, so a fresh component reports IsTypeUnique as false.
        /// </summary>
        protected bool lIsUnique;
        /// <summary>
        /// nRoomID is the value Save writes to room_id, and oRoom is the in-memory room object that
        /// the Room* getters read. The Room setter and Load keep the two in step, but the RoomId
        /// setter changes only nRoomID.
        /// </summary>
        protected int nRoomID;
        protected Room oRoom;
        protected string cResponsibility;
        protected string cStatus;
        protected string cQuantityUnit;
        protected string cContractNo;
        protected string cContractText;
        protected int nDocumentCount;
        /// <summary>
        /// Run number, stored in the "no" column. An insert reads it back from the row, so the
        /// value saved with a new record can be replaced by what the database stores.
        /// </summary>
        protected string cRunNo;
        protected string cLocationDescription;
        /// <summary>
        /// Id of the linked standard component. Zero means no link, and every std-or-local getter
        /// checks it with Empty.
        /// </summary>
        protected int nStandardComponentID;
        protected int nSystemID;
        /// <summary>
        /// Component number, read from the component_number column. Neither the INSERT nor the
        /// UPDATE in Save writes that column. It is only read back after an insert, after an update
        /// with lReloadNumberAfterUpdate set, or by UpdateComponentNo.
        /// </summary>
        protected string cNumber;
        protected string cClassification;
        protected string cClassificationName;
        /// <summary>
        /// Set by the ClassificationId, ClassificationRec, IsTypeUnique, RunNo and System setters.
        /// After a successful UPDATE, Save re-reads component_number and then clears this flag.
        /// </summary>
        protected bool lReloadNumberAfterUpdate;
        /// <summary>
        /// These cStd* fields cache the linked standard component's values. They are filled by Load
        /// from the std_* columns or by the StandardComponent setter, and the overridden getters
        /// return them while nStandardComponentID is nonzero.
        /// </summary>
        protected string cStdName;
        protected string cStdManufacturerName;
        protected string cStdSupplierName;
        protected string cStdManufacturerOrgNo;
        protected string cStdSupplierOrgNo;
        protected string cStdProductName;
        protected string cStdAlternativeNo;
        /// <summary>
        /// Filled on demand by the System getter, or set through the setter. Load never assigns it,
        /// but Load returns early when it is set and already deleted.
        /// </summary>
        protected TdbAbstractSystem oSystem;
        /// <summary>
        /// Location read from the joined tdb_system row. The Location getter returns it when
        /// oSystem does not pass the IsInstanceOfUsual check.
        /// </summary>
        protected string cSysLocation;

        #region DYNAMIC PROPERTIES
        /// <summary>
        /// Sets only the system id. It does not set lHasChanged or the reload flag, and it does not
        /// touch oSystem. Copy uses it when the source has no system object loaded.
        /// </summary>
        public virtual int __SystemID
        {
            set
            {
                int val = value;

                nSystemID = val;
            }
        }

        /// <summary>
        /// Produces "number - name". For example, cNumber "360.01" and cName "Pump" give "360.01 -
        /// Pump".
        /// </summary>
        public virtual string Label
        {
            get
            {
                return cNumber + " - " + cName;
            }
        }

        /// <summary>
        /// While a standard is linked (nonzero id) this returns the standard's alternative number,
        /// and otherwise the component's own. Save writes "" for the local column in the linked
        /// case.
        /// </summary>
        public override string AlternativeNo
        {
            get
            {
                if (!Empty(nStandardComponentID))
                {
                    return cStdAlternativeNo;
                }

                return cAlternativeNo;
            }
        }

        /// <summary>
        /// Another name for ClassificationId, returning the same cClassification string.
        /// </summary>
        public virtual string ClassificationCode
        {
            get
            {
                return ClassificationId;
            }
        }

        public virtual string ClassificationId
        {
            get
            {
                return cClassification;
            }
            set
            {
                string val = value;

                // A real change marks the record dirty and requests a number reload, because the
                // stored component number depends on data that Save has to fetch back.
                if (!StrEquals(cClassification, val))
                {
                    cClassification = val;
                    lHasChanged = true;
                    lReloadNumberAfterUpdate = true;
                }
            }
        }

        public virtual string ClassificationName
        {
            get
            {
                return cClassificationName;
            }
        }

        public virtual TdbComponentClassificationRecord ClassificationRec
        {
            set
            {
                TdbComponentClassificationRecord val = value;

                // Compares only the classification code. If the code is unchanged,
                // cClassificationName is not refreshed from val even when the names differ.
                if (!StrEquals(cClassification, val.Classification))
                {
                    cClassification = val.Classification;
                    cClassificationName = val.ClassificationName;
                    lHasChanged = true;
                    lReloadNumberAfterUpdate = true;
                }
            }
        }

        public virtual string ContractNo
        {
            get
            {
                return cContractNo;
            }
            set
            {
                string val = value;
                // Like most setters here, this one assigns and sets lHasChanged only when
                // StrEquals reports a difference, so assigning the same value leaves the record
                // clean and Save skips the UPDATE.
                if (!StrEquals(val, cContractNo))
                {
                    cContractNo = val;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Read-only. Load fills it from the joined contract as "no - name", and it is empty or
        /// missing when no contract matches.
        /// </summary>
        public virtual string ContractText
        {
            get
            {
                return cContractText;
            }
        }

        /// <summary>
        /// True only for a positive standard id. IsStandardComponent instead tests for any nonzero
        /// value.
        /// </summary>
        public virtual bool IsStandard
        {
            get
            {
                return nStandardComponentID > 0;
            }
        }

        /// <summary>
        /// Reports the negation of lIsUnique: is_unique = false reads as true here.
        /// </summary>
        public virtual bool IsTypeUnique
        {
            get
            {
                return !lIsUnique;
            }
            set
            {
                bool val = value;
                // lIsUnique == val means the current IsTypeUnique (!lIsUnique) differs from val.
                // Only then is the stored flag inverted and the record marked dirty.
                if (lIsUnique == val)
                {
                    lIsUnique = !val;
                    lHasChanged = true;
                    lReloadNumberAfterUpdate = true;

                    // For example, with nQuantity 5 and unit "pcs", setting IsTypeUnique to false
                    // makes lIsUnique true, sets Quantity to 0 and sets QuantityUnit to "".
                    // Setting it back to true leaves the quantity fields as they are.
                    if (!val)
                    {
                        Quantity = 0;
                        QuantityUnit = "";
                    }
                }
            }
        }

        /// <summary>
        /// Language text for IsTypeUnique: "no" when lIsUnique is set and "yes" otherwise, matching
        /// the negated getter.
        /// </summary>
        public virtual string IsTypeUniqueText
        {
            get
            {
                if (lIsUnique)
                {
                    return Language.GetLang("LANG_ANSWER_NO");
                }

                return Language.GetLang("LANG_YES");
            }
        }

        /// <summary>
        /// The complement of IsStandard: true for a zero or negative standard id.
        /// </summary>
        public virtual bool IsUnique
        {
            get
            {
                return nStandardComponentID <= 0;
            }
        }

        public virtual string Location
        {
            get
            {
                // The system's own Location is used only when oSystem passes the instance check
                // against h._tdbsystem. Otherwise the location captured from the joined query at
                // load time is returned.
                if (IsInstanceOfUsual(oSystem, h._tdbsystem))
                {
                    return (oSystem as TdbSystem).Location;
                }
                return cSysLocation;
            }
            set
            {

            }
        }

        public virtual string LocationDescription
        {
            get
            {
                return cLocationDescription;
            }
            set
            {
                string val = value;
                if (!StrEquals(val, cLocationDescription))
                {
                    cLocationDescription = val;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Returns the standard's manufacturer name while a standard is linked, and otherwise the
        /// local name. The same std-or-local choice is used by ManufacturerOrgNo, ProductName,
        /// SupplierName and SupplierOrgNo.
        /// </summary>
        public override string ManufacturerName
        {
            get
            {
                if (!Empty(nStandardComponentID))
                {
                    return cStdManufacturerName;
                }

                return cManufacturerName;
            }
        }

        public override string ManufacturerOrgNo
        {
            get
            {
                if (!Empty(nStandardComponentID))
                {
                    return cStdManufacturerOrgNo;
                }

                return cManufacturerOrgNo;
            }
        }

        /// <summary>
        /// Setting this changes cNumber and marks the record dirty, but the UPDATE column list has
        /// no component_number. The value therefore lasts only in memory until it is next read
        /// back.
        /// </summary>
        public virtual string Number
        {
            get
            {
                return cNumber;
            }
            set
            {
                string val = value;
                if (!StrEquals(val, cNumber))
                {
                    cNumber = val;
                    lHasChanged = true;
                }
            }
        }

        public override string ProductName
        {
            get
            {
                if (!Empty(nStandardComponentID))
                {
                    return cStdProductName;
                }

                return cProductName;
            }
        }

        /// <summary>
        /// Quantity as plain decimal digits, for example 12 gives "12".
        /// </summary>
        public virtual string QuantityStrVal
        {
            get
            {
                return nQuantity.ToString();
            }
        }

        public virtual int Quantity
        {
            get
            {
                return nQuantity;
            }
            set
            {
                int val = value;
                if (val != nQuantity)
                {
                    nQuantity = val;
                    lHasChanged = true;
                }
            }
        }

        public virtual string QuantityUnit
        {
            get
            {
                return cQuantityUnit;
            }
            set
            {
                string val = value;
                if (!StrEquals(val, cQuantityUnit))
                {
                    cQuantityUnit = val;
                    lHasChanged = true;
                }
            }
        }

        public virtual int DocumentCount
        {
            get
            {
                return nDocumentCount;
            }
        }

        /// <summary>
        /// Builds a new array of connection objects each time it is read, running two queries
        /// against the database. The component-to-component connections come first, in
        /// component_number order, and are followed by the component-to-system connections in
        /// system_number order.
        /// </summary>
        public virtual __Array Relations
        {
            get
            {
                SQLQuery oQry;
                TdbConnection oConn;
                TdbComponent oComp;
                TdbSystem oSys;
                __Array aResult = new __Array();
                TdbManager oMgr = oProject.TdbManager as TdbManager;

                // The two UNION ALL halves differ only in the relation filter. The first returns
                // the components this one relates to, and the second returns the components that
                // relate to this one. Both select the same columns as Load plus rel.*, so each row
                // can be passed straight to TdbComponent.Load. The inner joins to tdb_system and
                // tdb_component_classification drop components that have no matching system or
                // classification row.
                string sQry = @" SELECT c.*, 
cl.name AS classification_name, 
sys.location, 
sup.name AS supplier_name, 
sup.organization_no AS supplier_org_no, 
m.name AS manufacturer_name, 
m.organization_no AS manufacturer_org_no, 
r.room_func_no, 
r.arcitect_no, 
r.user_room_no, 
r.name AS room_name, 
r.description AS room_description, 
can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, 
contr.no || ' - ' || contr.name as contract_text,  
std.name AS std_name, 
std_man.name::text AS std_manufacturer_name, 
std_man.organization_no::text AS std_manufacturer_org_no, 
std_sup.name::text AS std_supplier_name, 
std_sup.organization_no::text AS std_supplier_org_no, 
std.product_name AS std_product_name, 
std.alternative_no AS std_alternative_no, 
file_count.file_count AS document_count , rel.* 
 FROM tdb_component c 
JOIN tdb_system sys ON (c.system = sys.id) 
 LEFT JOIN room r ON (r.id=c.room_id) 
LEFT JOIN supplier sup ON sup.supplier_id=c.supplier 
LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) 
LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id 
LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier 
LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer 
LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl 
 , tdb_component_relation rel 
 WHERE (cl.classification=c.classification) 
 AND rel.relating_component = ? AND rel.related_component = c.id 
 UNION ALL 
 SELECT c.*, cl.name AS classification_name, 
sys.location, 
sup.name AS supplier_name, 
sup.organization_no AS supplier_org_no, 
m.name AS manufacturer_name, 
m.organization_no AS manufacturer_org_no, 
r.room_func_no, 
r.arcitect_no, 
r.user_room_no, 
r.name AS room_name, 
r.description AS room_description, 
can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, 
contr.no || ' - ' || contr.name as contract_text,  
std.name AS std_name, 
std_man.name::text AS std_manufacturer_name, 
std_man.organization_no::text AS std_manufacturer_org_no,
std_sup.name::text AS std_supplier_name, 
std_sup.organization_no::text AS std_supplier_org_no, 
std.product_name AS std_product_name, 
std.alternative_no AS std_alternative_no, 
file_count.file_count AS document_count , rel.* 
 FROM tdb_component c 
JOIN tdb_system sys ON (c.system = sys.id) 
 LEFT JOIN room r ON (r.id=c.room_id) 
LEFT JOIN supplier sup ON sup.supplier_id=c.supplier 
LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) 
LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id 
LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier 
LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer 
LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl 
 , tdb_component_relation rel 
 WHERE (cl.classification=c.classification) 
 AND rel.related_component = ? AND rel.relating_component = c.id 
 ORDER BY component_number";

                // nID is passed twice because there is one ? placeholder in each half of the
                // union.
                oQry = new SQLQuery(sQry, new __Array(nID, nID), false);

                if (oQry.Success)
                {
                    while (!oQry.EOF)
                    {
                        // Each row becomes its own TdbComponent, loaded from the current row of
                        // the shared query. Load leaves that query open, so the loop can Skip to
                        // the next row. If one row fails, an error box is shown and the loop
                        // stops, so only the connections built so far are returned.
                        oComp = new TdbComponent((int)oQry.FieldGetByName("id"), oProject);
                        if (!oComp.Load(oQry))
                        {
                            (new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. TdbComponent:Relations")).Show();
                            break;
                        }

                        // Uses the row's relating_component to tell which union half it came from,
                        // and then picks the argument order for TdbComponentConnection. IsNew =
                        // false marks the connection as already existing in the database.
                        if (oQry.FieldGetByName("relating_component") == nID)
                        {
                            oConn = new TdbComponentConnection(oComp, this, oQry.FieldGetByName("role").FromDBToString(), oProject) { IsNew = false };
                        }
                        else
                        {
                            oConn = new TdbComponentConnection(this, oComp, oQry.FieldGetByName("role").FromDBToString(), oProject) { IsNew = false };
                        }

                        AAdd(aResult, oConn);
                        oQry.Skip(1);
                    }
                }
                // Close is called whether or not the query succeeded. The same variable is then
                // reused for the system query.
                oQry.Close();

                //---------------------------------------------------------------
                // Systems
                sQry = "SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count , rel.* " +
                            " FROM tdb_system t " +
                            "JOIN tdb_system_classification cl ON (t.classification_id=cl.id) " +
                            " LEFT JOIN room r ON (r.id=t.room_id) " +
                            "LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) " +
                            "LEFT JOIN supplier sup ON sup.supplier_id=t.supplier " +
                            "LEFT JOIN supplier m ON m.supplier_id=t.manufacturer " +
                            "LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) " +
                            ", tdb_component_system_relation rel " +
                            " WHERE relating_component = ? AND rel.related_system = t.id " +
                            "ORDER BY system_number ";

                // The system query matches tdb_component_system_relation rows in which this
                // component is the relating side. Each row carries the columns the manager's
                // CreateSystem reads, together with the relation's role.
                oQry = new SQLQuery(sQry, new __Array(nID), false);

                if (oQry.Success)
                {
                    while (!oQry.EOF)
                    {
                        // Stops at the first row for which CreateSystem returns an empty result.
                        // Component connections gathered earlier stay in the result.
                        oSys = oMgr.CreateSystem(oQry);

                        if (Empty(oSys))
                        {
                            break;
                        }

                        oConn = new TdbComponentSystemConnection(oSys, this, oQry.FieldGetByName("role").FromDBToString(), oProject) { IsNew = false };

                        AAdd(aResult, oConn);
                        oQry.Skip(1);
                    }
                }
                oQry.Close();

                // An empty array comes back when both queries find nothing or fail.
                return aResult;
            }
        }

        public virtual string Responsibility
        {
            get
            {
                return cResponsibility;
            }
            set
            {
                string val = value;
                if (!StrEquals(val, cResponsibility))
                {
                    cResponsibility = val;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Setting an empty value clears both the object and the id (0). Otherwise the id is taken
        /// from the room, so Save writes room_id to match. lHasChanged is set even when the same
        /// room is assigned again.
        /// </summary>
        public virtual Room Room
        {
            get
            {
                return oRoom;
            }
            set
            {
                Room val = value;
                // Empty covers null here, so clearing the room needs no separate null check.
                if (Empty(val))
                {
                    oRoom = null;
                    nRoomID = 0;
                }
                else
                {
                    oRoom = val;
                    nRoomID = val.ID;
                }

                lHasChanged = true;
            }
        }

        public virtual string RoomArchitectNumber
        {
            get
            {

                if (!Empty(oRoom))
                {
                    return oRoom.ArcitectNumber;
                }

                return "";
            }
        }

        public virtual string RoomFuncNo
        {
            get
            {

                if (!Empty(oRoom))
                {
                    return oRoom.RoomFunctionNumber;
                }

                return "";
            }
        }

        /// <summary>
        /// Joins the room numbers with " / ", leaving out an empty architect or user number. For
        /// example, function "A1", architect "102" and user "" give "A1 / 102". With no room loaded
        /// it returns "".
        /// </summary>
        public virtual string RoomFuncNoAndArchitectNo
        {
            get
            {
                string result = "";

                result = "";
                if (!Empty(oRoom))
                {
                    result = oRoom.RoomFunctionNumber;
                    if (!Empty(oRoom.ArcitectNumber))
                    {
                        result = result + " / " + oRoom.ArcitectNumber;
                    }
                    if (!Empty(oRoom.UserRoomNumber))
                    {
                        result = result + " / " + oRoom.UserRoomNumber;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Changes only nRoomID. oRoom is left as it was, so RoomName and the other room getters
        /// keep describing the previous room until Load rebuilds oRoom from room_id.
        /// </summary>
        public virtual int RoomId
        {
            get
            {
                return nRoomID;
            }
            set
            {
                int val = value;
                if (val != nRoomID)
                {
                    lHasChanged = true;
                    nRoomID = val;
                }
            }
        }

        public virtual string RoomName
        {
            get
            {

                if (!Empty(oRoom))
                {
                    return oRoom.FullName;
                }

                return "";
            }
        }

        public virtual string RoomUserRoomNo
        {
            get
            {

                if (!Empty(oRoom))
                {
                    return oRoom.UserRoomNumber;
                }

                return "";
            }
        }

        /// <summary>
        /// A run number change also requests a number reload after the next update.
        /// </summary>
        public virtual string RunNo
        {
            get
            {
                return cRunNo;
            }
            set
            {
                string val = value;
                if (!StrEquals(val, cRunNo))
                {
                    cRunNo = val;
                    lHasChanged = true;
                    lReloadNumberAfterUpdate = true;
                }
            }
        }

        /// <summary>
        /// True for any nonzero standard id, and is the same test the std-or-local getters use.
        /// </summary>
        public virtual bool IsStandardComponent
        {
            get
            {
                return !Empty(nStandardComponentID);
            }
        }

        /// <summary>
        /// Mirrors the link in memory only. It neither sets lHasChanged nor runs a query.
        /// MakeStandard and MakeUnique call it after their database functions succeed.
        /// </summary>
        public virtual TdbStandardComponent StandardComponent
        {
            set
            {
                TdbStandardComponent val = value;
                // Caches every display field from the standard and blanks the local manufacturer,
                // supplier, org numbers, product and alternative number. The local manufacturer
                // and supplier ids are left alone, and Save sends 0 for them while the link
                // exists.
                if (!Empty(val))
                {
                    nStandardComponentID = val.ID;
                    cStdAlternativeNo = val.AlternativeNo;
                    cStdManufacturerName = val.ManufacturerName;
                    cStdManufacturerOrgNo = val.ManufacturerOrgNo;
                    cStdName = val.Name;
                    cStdProductName = val.ProductName;
                    cStdSupplierName = val.SupplierName;
                    cStdSupplierOrgNo = val.SupplierOrgNo;
                    cManufacturerName = "";
                    cSupplierName = "";
                    cManufacturerOrgNo = "";
                    cSupplierOrgNo = "";
                    cAlternativeNo = "";
                    cProductName = "";
                }
                else
                {
                    // Unlinking zeroes the id and blanks the local names, product, alternative
                    // number and cStdName. The other cStd* fields keep their old values, but the
                    // getters ignore them once the id is zero.
                    nStandardComponentID = 0;
                    cManufacturerName = "";
                    cSupplierName = "";
                    cAlternativeNo = "";
                    cProductName = "";
                    cStdName = "";
                }
            }
        }

        public virtual int StandardComponentId
        {
            get
            {
                return nStandardComponentID;
            }
        }

        public virtual string StandardComponentName
        {
            get
            {
                return cStdName;
            }
        }

        public virtual string Status
        {
            get
            {
                return cStatus;
            }
            set
            {
                string val = value;
                if (!StrEquals(cStatus, val))
                {
                    lHasChanged = true;
                    cStatus = val;
                }
            }
        }

        public override string SupplierName
        {
            get
            {
                if (!Empty(nStandardComponentID))
                {
                    return cStdSupplierName;
                }

                return cSupplierName;
            }
        }

        public override string SupplierOrgNo
        {
            get
            {
                if (!Empty(nStandardComponentID))
                {
                    return cStdSupplierOrgNo;
                }

                return cSupplierOrgNo;
            }
        }

        /// <summary>
        /// Created on first access through the manager, by casting nSystemID to uint and calling
        /// GetOrCreateSystem. The object is then cached in oSystem for later reads.
        /// </summary>
        public virtual TdbAbstractSystem System
        {
            get
            {
                if (Empty(oSystem))
                {
                    TdbManager oMgr = oProject.TdbManager as TdbManager;
                    oSystem = oMgr.GetOrCreateSystem((uint)nSystemID);
                }
                return oSystem;
            }
            set
            {
                TdbAbstractSystem val = value;
                // Compares references, not ids, so assigning another object for the same system
                // still counts as a change and requests a number reload.
                if (oSystem != val)
                {
                    lHasChanged = true;
                    oSystem = val;
                    nSystemID = val.ID;
                    lReloadNumberAfterUpdate = true;
                }
            }
        }

        public virtual int SystemID
        {
            get
            {
                return nSystemID;
            }
        }
        #endregion


        /// <summary>
        /// Copies field values from another component into this one without touching the database.
        /// Values come through the source's public getters, so a standard-linked source hands its
        /// standard manufacturer, supplier, product and alternative number over as this copy's
        /// local values. Number, run number, system and status are not copied, and the object is
        /// marked dirty at the end.
        /// </summary>
        public virtual void _CopyFrom(TdbComponent oComp)
        {
            cName = oComp.Name;
            cDescription = oComp.Description;
            // IsTypeUnique is already the negation of lIsUnique, so negating it again copies the
            // source's stored flag unchanged.
            lIsUnique = !oComp.IsTypeUnique;
            nQuantity = oComp.Quantity;
            cQuantityUnit = oComp.QuantityUnit;
            cLocationDescription = oComp.LocationDescription;
            nStandardComponentID = oComp.StandardComponentId;
            cResponsibility = oComp.Responsibility;

            cManufacturerName = oComp.ManufacturerName;
            cManufacturerOrgNo = oComp.ManufacturerOrgNo;
            nManufacturerId = oComp.ManufacturerId;
            cSupplierName = oComp.SupplierName;
            cSupplierOrgNo = oComp.SupplierOrgNo;
            nSupplierId = oComp.SupplierId;
            cProductName = oComp.ProductName;
            cAlternativeNo = oComp.AlternativeNo;

            cNS3420Code = oComp.NS3420Code;
            cNS3420Text = oComp.NS3420Text;
            cNS3420Version = oComp.NS3420Version;
            cNS3420SubText = oComp.NS3420SubText;
            nNS3420PostNo = oComp.NS3420PostNo;

            cClassification = oComp.ClassificationId;
            cClassificationName = oComp.ClassificationName;
            TdbManager oTdbMan = oProject.TdbManager as TdbManager;
            // The contract number is passed through the manager's GetContractNo instead of being
            // copied as is.
            cContractNo = oTdbMan.GetContractNo(oComp.ContractNo);

            // Uses the Room setter so nRoomID is set together with the room object.
            this.Room = oComp.Room;
            lHasChanged = true;
        }

        /// <summary>
        /// Creates a new component row from this one and returns it. The steps are: copy the
        /// fields, attach it to the system, save it, link it to the standard again if needed, copy
        /// the dynamic data in the database, and map the writable files. Database problems in the
        /// later steps are not reported to the caller through the return value.
        /// </summary>
        public override DBRecord Copy(params __Usual[] _1__usuals_1_)
        {

            TdbComponent oComp = new TdbComponent(0, oProject);
            oComp._CopyFrom(this);
            oComp.Editable = true;

            // With no system object loaded, only the id is set on the copy. Otherwise the system's
            // AddComponent is used to attach the copy.
            if (Empty(oSystem))
            {
                oComp.__SystemID = nSystemID;
            }
            else
            {
                oSystem.AddComponent(oComp);
            }

            // Saving first gives the copy its database id, which MakeStandard and
            // tdb_copy_component below both need.
            oComp.Save();

            // GetStandardComponent loads the standard again from the database. Passing false skips
            // the classification check and confirmation prompt in MakeStandard.
            if (nStandardComponentID > 0)
            {
                oComp.MakeStandard(GetStandardComponent(), false);
            }

            // The database function takes the source id first and the new id second. If it fails,
            // only a debug line is written and the copy is still returned.
            SQLQuery oQry = new SQLQuery("SELECT tdb_copy_component(?,?)", new __Array(nID, oComp.ID), false);
            if (!oQry.Success)
            {
                DebugOutput("ERROR: error in copying dyn data");
            }
            oQry.Close();

            __Array aFileRecs = GetFiles();
            uint dwFiles = ALen(aFileRecs);

            // GetFiles returns a 1-based count, so element i is read at index i - 1. Files with
            // ReadOnly set are skipped, and every other file gets a new file-map entry pointing at
            // the same file id for the copy.
            for (uint i = 1; i <= dwFiles; i += 1)
            {
                FileRecord fr = (FileRecord)__Usual.ToObject(aFileRecs[(int)i - 1]);
                if (!fr.ReadOnly)
                {
                    oComp.NewFile()._InsertInFileMap(fr.ID);
                }
            }

            return oComp;
        }

        /// <summary>
        /// Copies the specification of component nFromId onto this one through a database function.
        /// It returns false for an empty source id or a failed query.
        /// </summary>
        public virtual bool CopySpesificationFrom(int nFromId)
        {
            if (Empty(nFromId))
            {
                DebugOutput("ERROR: Unable to copy spec from empty id");
                return false;
            }

            // Copying from itself or onto a standard-linked component shows a notice and returns
            // true, so callers do not treat these cases as failures.
            if (nFromId == nID)
            {
                (new InfoBox(__Usual._NIL, Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_UNABLE_TO_COPY_SPESIFICATION_FROM_SELF"))).Show(3);

                return true;
            }

            if (IsStandard)
            {
                (new InfoBox(__Usual._NIL, Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_UNABLE_TO_COPY_SPESIFICATION_TO_COMPONENT_WITH_STANDARD") + Number)).Show(3);

                return true;
            }

            // The database function is called with the source id first and this component's id
            // second.
            SQLQuery oQry = new SQLQuery("SELECT tdb_copy_component_spesification(?,?)", new __Array(nFromId, nID), false);
            bool lResult = oQry.Success;
            oQry.Close();

            return lResult;
        }

        /// <summary>
        /// Tells the loaded system first, so its list no longer holds this component, and then runs
        /// the base deletion. No system call is made when oSystem has not been loaded.
        /// </summary>
        public override void Delete()
        {
            if (!Empty(oSystem))
            {
                oSystem.DeleteComponent(this);
            }

            base.Delete();
        }

        /// <summary>
        /// Gets the files through a GetTdbFilesForComponentManager bound to this component.
        /// Sometimes this returns an empty array.
        /// </summary>
        public override __Array GetFiles(params __Usual[] _1__usuals_1_)
        {
            return new GetTdbFilesForComponentManager(this, oProject) { TdbItem = this }.GetFiles();
        }

        /// <summary>
        /// Returns null when there is no link. Otherwise a new TdbStandardComponent is loaded from
        /// the database on every call, so callers should keep the result if they need it more than
        /// once.
        /// </summary>
        public virtual TdbStandardComponent GetStandardComponent(params __Usual[] _1__usuals_1_)
        {
            if (Empty(nStandardComponentID))
            {
                return null;
            }

            TdbStandardComponent oStdComp = new TdbStandardComponent(nStandardComponentID, oProject);
            oStdComp.Load(null);
            return oStdComp;
        }

        /// <summary>
        /// Sets defaults after the base constructor runs. Each ?? "" keeps any value already set
        /// and replaces null with "", so the string fields start out non-null.
        /// </summary>
        public TdbComponent(int nId, Project oProject) : base(nId, oProject)
        {
            // A new component starts with is_unique = true, which means IsTypeUnique reads as
            // false.
            lIsUnique = true;

            cResponsibility = cResponsibility ?? "";
            cStatus = cStatus ?? "";

            cQuantityUnit = cQuantityUnit ?? "";
            cContractNo = cContractNo ?? "";
            cContractText = cContractText ?? "";
            cRunNo = cRunNo ?? "";
            cLocationDescription = cLocationDescription ?? "";
            cNumber = cNumber ?? "";
            cClassification = cClassification ?? "";
            cClassificationName = cClassificationName ?? "";

            cStdName = cStdName ?? "";
            cStdManufacturerName = cStdManufacturerName ?? "";
            cStdSupplierName = cStdSupplierName ?? "";
            cStdManufacturerOrgNo = cStdManufacturerOrgNo ?? "";
            cStdSupplierOrgNo = cStdSupplierOrgNo ?? "";
            cStdProductName = cStdProductName ?? "";
            cStdAlternativeNo = cStdAlternativeNo ?? "";

            cSysLocation = cSysLocation ?? "";

            // The query gets the latest username and time from tdb_component_log, taking one
            // component id parameter.
            cLastChangedQuery = @"SELECT username, time FROM tdb_component_log WHERE component_id = ? ORDER BY time DESC LIMIT 1";
        }

        /// <summary>
        /// Fills the fields from the current row of oQuery, or runs its own query by ID when oQuery
        /// is empty. It returns false only when that own query fails or finds no row. When the
        /// system is already deleted it returns true at once without reading anything.
        /// </summary>
        public override bool Load(SQLQuery oQuery)
        {
            bool lNewQuery = false;

            //--------------------------------------
            // Check if the parent system is deleted

            if (oSystem != null && oSystem.IsDeleted)
                return true;


            // The query here has the same columns as Relations and GetComponentsFromGuids minus
            // rel.*, so one Load body serves all three callers.
            if (Empty(oQuery))
            {
                lNewQuery = true;

                string sQry = @" SELECT c.*, cl.name AS classification_name, 
sys.location, 
sup.name AS supplier_name, 
sup.organization_no AS supplier_org_no, 
m.name AS manufacturer_name, 
m.organization_no AS manufacturer_org_no, 
r.room_func_no, 
r.arcitect_no, 
r.user_room_no, 
r.name AS room_name, 
r.description AS room_description, 
can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, 
contr.no || ' - ' || contr.name as contract_text,  
std.name AS std_name, 
std_man.name::text AS std_manufacturer_name, 
std_man.organization_no::text AS std_manufacturer_org_no, 
std_sup.name::text AS std_supplier_name, 
std_sup.organization_no::text AS std_supplier_org_no, 
std.product_name AS std_product_name, 
std.alternative_no AS std_alternative_no, 
file_count.file_count AS document_count 
 FROM tdb_component c 
JOIN tdb_system sys ON (c.system = sys.id) 
 LEFT JOIN room r ON (r.id=c.room_id) 
LEFT JOIN supplier sup ON sup.supplier_id=c.supplier 
LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) 
LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id 
LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier 
LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer 
LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl 
 WHERE (cl.classification=c.classification) 
 AND c.id = ? ";

                oQuery = new SQLQuery(sQry, new __Array(ID), false);


                // The query is closed here before returning, because it was created inside this
                // method.
                if (!oQuery.Success || oQuery.EOF)
                {
                    oQuery.Close();
                    return false;
                }
            }

            // The base load reads the columns shared with other item types. The rest of this
            // method reads the columns specific to components.
            base.Load(oQuery);

            cRunNo = oQuery.FieldGetByName("no").FromDBToString();
            cLocationDescription = oQuery.FieldGetByName("location_description").FromDBToString();
            nSystemID = oQuery.FieldGetByName("system").FromDBToInt();
            nStandardComponentID = oQuery.FieldGetByName("standard_component_id").FromDBToInt();
            cNumber = oQuery.FieldGetByName("component_number").FromDBToString();
            cClassification = oQuery.FieldGetByName("classification").FromDBToString();
            cClassificationName = oQuery.FieldGetByName("classification_name").FromDBToString();

            cQuantityUnit = oQuery.FieldGetByName("quantity_unit").FromDBToString();
            nQuantity = oQuery.FieldGetByName("quantity").FromDBToInt();
            lIsUnique = oQuery.FieldGetByName("is_unique").FromDBToLogic();

            cResponsibility = oQuery.FieldGetByName("responsibility").FromDBToString();
            cStatus = oQuery.FieldGetByName("status").FromDBToString();
            cContractNo = oQuery.FieldGetByName("contract_no").FromDBToString();
            cContractText = oQuery.FieldGetByName("contract_text").FromDBToString();
            // document_count adds the component's own file-map rows to those of its standard
            // component. The COALESCE calls count a missing side as 0.
            nDocumentCount = oQuery.FieldGetIntByName("document_count");

            cNS3420Code = oQuery.FieldGetByName("ns3420_code").FromDBToString();
            cNS3420Text = oQuery.FieldGetByName("ns3420_text").FromDBToString();
            cNS3420Version = oQuery.FieldGetByName("ns3420_revision").FromDBToString();
            cNS3420SubText = oQuery.FieldGetByName("ns3420_sub_text").FromDBToString();
            nNS3420PostNo = oQuery.FieldGetByName("ns3420_runno").FromDBToInt();

            nRoomID = oQuery.FieldGetByName("room_id").FromDBToInt();
            // The room is built from the joined columns instead of being loaded separately. A zero
            // room_id leaves oRoom null, and the room getters then return "".
            if (!Empty(nRoomID))
            {
                oRoom = new Room(nRoomID, oProject, null, false) {
                    RoomFunctionNumber = oQuery.FieldGetByName("room_func_no").FromDBToString(),
                    ArcitectNumber = oQuery.FieldGetByName("arcitect_no").FromDBToString(),
                    Name = oQuery.FieldGetByName("room_name").FromDBToString(),
                    Description = oQuery.FieldGetByName("room_description").FromDBToString(),
                    UserRoomNumber = oQuery.FieldGetByName("user_room_no").FromDBToString()
                };
            }
            else
            {
                oRoom = null;
            }

            // The database-computed editable flag is used only when the user's TdbRights value is
            // 2 or less. Higher values make the component read-only whatever the database says.
            if ((int)oProject.User.TdbRights <= 2)
            {
                lEditable = oQuery.FieldGetByName("editable").FromDBToLogic();
            }
            else
            {
                lEditable = false;
            }

            cStdName = oQuery.FieldGetByName("std_name").FromDBToString();
            cStdManufacturerName = oQuery.FieldGetByName("std_manufacturer_name").FromDBToString();
            cStdSupplierName = oQuery.FieldGetByName("std_supplier_name").FromDBToString();
            cStdManufacturerOrgNo = oQuery.FieldGetByName("std_manufacturer_org_no").FromDBToString();
            cStdSupplierOrgNo = oQuery.FieldGetByName("std_supplier_org_no").FromDBToString();
            cStdProductName = oQuery.FieldGetByName("std_product_name").FromDBToString();
            cStdAlternativeNo = oQuery.FieldGetByName("std_alternative_no").FromDBToString();

            cSysLocation = oQuery.FieldGetByName("location").FromDBToString();

            // A caller's query is left open so the caller can Skip to the next row.
            if (lNewQuery)
            {
                oQuery.Close();
            }

            // The fields now match the database, so the record is marked clean.
            lHasChanged = false;
            return true;
        }

        /// <summary>
        /// Links this component to a standard component and returns whether the link was made.
        /// oStdComp must not be null, because its ID is read first. It returns false on a failed
        /// query, when the user declines the prompt, or when saving a new classification link
        /// fails.
        /// </summary>
        public virtual bool MakeStandard(TdbStandardComponent oStdComp, bool lCheckForComponentType)
        {
            SQLQuery oQuery;
            __Usual nStdCompId = oStdComp.ID;

            // Checks whether the standard already has this component's classification. If it does
            // not, the user is asked, and saying yes saves a new link between the standard and the
            // classification.
            if (lCheckForComponentType)
            {
                oQuery = new SQLQuery("SELECT count(*) FROM tdb_standard_component_classification WHERE standard_component = ? AND classification = ? ", new __Array(nStdCompId, cClassification), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                bool lComponentTypeExistsInStdComp = oQuery.FieldGet(1).FromDBToInt() > 0;
                oQuery.Close();

                if (!lComponentTypeExistsInStdComp)
                {
                    if (new TextBox(__Usual._NIL, "", Language.GetLang("LANG_CONFIRM_ADD_COMPONENT_TYPE_TO_STANDARD_COMPONENT") + cClassification, MessageBoxYesNo).Show() != MessageBoxReplyYes)
                    {
                        return false;
                    }
                    else
                    {
                        TdbStandardComponentClassification oStdCompClassification = new TdbStandardComponentClassification(0, oProject)
                        {
                            Classification = cClassification,
                            StandardComponentId = (int)nStdCompId
                        };
                        if (!oStdCompClassification.Save())
                            return false;
                    }
                }
            }

            // The database function is called with this component's id and the standard's id. The
            // in-memory link is set only after it succeeds.
            oQuery = new SQLQuery("SELECT tdb_make_standard(?,?)", new __Array(ID, nStdCompId), false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return false;
            }
            oQuery.Close();

            // The setter copies the standard's display fields and blanks the local ones, so the
            // getters switch to the standard's values.
            StandardComponent = oStdComp;

            return true;
        }

        /// <summary>
        /// Removes the standard link through tdb_make_unique, and lKeepData is passed to that
        /// function. On success the in-memory link is cleared. The StandardComponent setter also
        /// blanks the local manufacturer, supplier, product and alternative fields in memory,
        /// whatever lKeepData is.
        /// </summary>
        public virtual void MakeUnique(bool lKeepData)
        {
            SQLQuery oQry = new SQLQuery("SELECT tdb_make_unique(?,?)", new __Array(ID, lKeepData), false);
            if (oQry.Success)
            {
                // Zeroing the id here is repeated by the setter's null branch.
                nStandardComponentID = 0;
                StandardComponent = null;
            }

            oQry.Close();
        }

        /// <summary>
        /// Returns an unsaved file record bound to this component and the project's file service.
        /// Components linked to a standard get overlay icon index 1.
        /// </summary>
        public override FileRecord NewFile(params __Usual[] _1__usuals_1_)
        {
            FileServiceManager oFileServiceMgr = oProject.FileServiceManager;
            TdbFileComponent fileRec;

            fileRec = new TdbFileComponent(0, this, oProject);
            fileRec.FileServiceManager = oFileServiceMgr;

            if (IsStandard)
            {
                fileRec.OverlayIconIndex = 1;
            }
            return fileRec;
        }

        /// <summary>
        /// Saves and reloads from the database if the update fails.
        /// </summary>
        public override bool Save()
        {
            return Save(true);
        }

        /// <summary>
        /// Runs at most one of three branches, tested in this order: insert when lNew, delete when
        /// lDeleted, update when lHasChanged. With none of these set it returns true without any
        /// query. lReloadIfNotSuccessfullUpdate only affects a failed update.
        /// </summary>
        public virtual bool Save(bool lReloadIfNotSuccessfullUpdate)
        {
            SQLQuery oQry;
            __Array aParams1, aParams2;

            // While a standard is linked, the manufacturer and supplier ids are sent as 0 and the
            // product and alternative number as "". The row then keeps no local copy, and the
            // getters show the standard's values.
            bool lUpdateStdCompInfo = !Empty(nStandardComponentID);

            // A new record's status is always set to the first configured status option, or ""
            // when there are none. This replaces any status assigned before the first save.
            if (lNew)
            {
                __Array aOptions = (oProject.TdbManager as TdbManager).ElementStatusOptions;
                cStatus = (aOptions == null || ALen(aOptions) <= 0) ? string.Empty : (string)aOptions[0];
            }

            // The 23 values follow the column order used in both the INSERT (after id) and the
            // UPDATE (before WHERE id). Adding a column means changing both SQL texts, this array
            // and both flag arrays at the same position.
            aParams1 = new __Array(cRunNo,
                                 cClassification,
                                 nSystemID,
                                 cName,
                                 cDescription,
                                 cLocationDescription,
                                 nQuantity,
                                 cQuantityUnit,
                                 lIsUnique,
                                 nRoomID,
                                 cResponsibility,
                                 cStatus,
                                 cContractNo,
                                 (lUpdateStdCompInfo ? 0 : nManufacturerId),
                                 (lUpdateStdCompInfo ? 0 : nSupplierId),
                                 (lUpdateStdCompInfo ? "" : cProductName),
                                 (lUpdateStdCompInfo ? "" : cAlternativeNo) ,
                                 oProject.Number,
                                cNS3420Code,
                                cNS3420Text,
                                cNS3420Version,
                                cNS3420SubText,
                                nNS3420PostNo
                                 );

            // One flag per value in aParams1, in the same order, passed as the third SQLQuery
            // argument. The new and update arrays differ only in the first flag, the one for "no".
            // Both hold false for the system, is_unique and project-number positions.
            if (lNew)
            {
                aParams2 = new __Array(true,
                                     true,
                                     false,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     false,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     false,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true
                            );
            }
            else
            {
                aParams2 = new __Array(false,
                                     true,
                                     false,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     false,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true,
                                     false,
                                     true,
                                     true,
                                     true,
                                     true,
                                     true
                            );
            }


            // The id comes from the sequence before the insert, so nID is known for the INSERT and
            // the readback. If nextval fails the method returns false with nothing inserted.
            if (lNew)
            {
                oQry = new SQLQuery("SELECT nextval(?)", new __Array("tdb_component_id_seq"));
                if (!oQry.Success)
                {
                    oQry.Close();
                    return false;
                }

                nID = oQry.FieldGet(1).FromDBToInt();
                oQry.Close();

                // A false flag and nID are added in front of the values, to match the leading id
                // column, giving 24 placeholders.
                oQry = new SQLQuery("INSERT INTO tdb_component (id, no, classification, system, name, description, location_description, quantity, quantity_unit, is_unique, room_id, responsibility, status, contract_no, manufacturer, supplier, product_name, alternative_no, project_id, ns3420_code, ns3420_text, ns3420_revision, ns3420_sub_text, ns3420_runno) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", ArrayMerge(new __Array(nID), aParams1), ArrayMerge(new __Array(false), aParams2));
                if (!oQry.Success)
                {
                    oQry.Close();
                    return false;
                }
                oQry.Close();

                //Get created number
                oQry = new SQLQuery("SELECT component_number, no, ns3420_runno FROM tdb_component WHERE id=?", new __Array(nID));
                // Reads back the values the database stores for component_number, no and
                // ns3420_runno, so the in-memory number, run number and post number match the new
                // row.
                cNumber = oQry.FieldGetByName("component_number").FromDBToString();
                cRunNo = oQry.FieldGetByName("no").FromDBToString();
                nNS3420PostNo = oQry.FieldGetByName("ns3420_runno").FromDBToInt();
                oQry.Close();

                // Clearing lNew makes the next Save take the update branch. lHasChanged is not
                // reset here.
                lNew = false;
            }
            else if (lDeleted)
            {
                // Removes only the component row. On failure it returns false.
                oQry = new SQLQuery("DELETE FROM tdb_component WHERE id=?", new __Array(nID));

                if (!oQry.Success)
                {
                    oQry.Close();
                    return false;
                }

                oQry.Close();
            }
            else if (lHasChanged)
            {
                // nID and a false flag are added at the end, for the WHERE id placeholder.
                oQry = new SQLQuery("UPDATE tdb_component SET no=?, classification=?, system=?, name=?, description=?, location_description=?, quantity=?, quantity_unit=?, is_unique=?, room_id=?, responsibility=?, status=?, contract_no=?, manufacturer=?, supplier=?, product_name=?, alternative_no=?, project_id=?, ns3420_code=?, ns3420_text=?, ns3420_revision=?, ns3420_sub_text=?, ns3420_runno=? WHERE id=?", ArrayMerge(aParams1, new __Array(nID)), ArrayMerge(aParams2, new __Array(false)));

                if (!oQry.Success)
                {
                    oQry.Close();

                    // A failed update can reload the stored values, which throws away the unsaved
                    // edits in memory before returning false.
                    if (lReloadIfNotSuccessfullUpdate)
                    {
                        Load(null);
                    }
                    return false;
                }

                oQry.Close();

                // Only cNumber is refreshed, although the query also selects no. If this readback
                // fails the method returns false, even though the update itself succeeded and
                // lHasChanged is still set.
                if (lReloadNumberAfterUpdate)
                {
                    oQry = new SQLQuery("SELECT component_number, no FROM tdb_component WHERE id=?", new __Array(nID));
                    if (!oQry.Success || oQry.EOF)
                    {
                        oQry.Close();
                        return false;
                    }

                    cNumber = oQry.FieldGetByName("component_number").FromDBToString();
                    oQry.Close();
                    lReloadNumberAfterUpdate = false;
                }

                // Clean only after both the update and any number readback succeed.
                lHasChanged = false;
            }

            return true;
        }

        /// <summary>
        /// Saves the component and then replaces its import-instance guid rows with the given list,
        /// in one batch of SQL. It returns false when the save fails, when the component is
        /// deleted, or when the batch fails.
        /// </summary>
        public virtual bool SaveAndUpdateGuids(string[] guids)
        {
            if (Save() && !IsDeleted)
            {
                __Array aParams;
                // The batch always starts by deleting the old guid rows, so an empty guid array
                // clears every mapping for this component.
                StringBuilder sb = new StringBuilder("DELETE FROM tdb_component_import_instances WHERE component = ?;");
                aParams = new __Array(nID);
                int i, j;

                j = guids.Length;
                if (j > 0)
                {
                    sb.Append("INSERT INTO tdb_component_import_instances (component, instance_guid) VALUES ");
                    // Appends one "(?,?)" pair per guid, separated by commas, and adds the
                    // component id and guid to the values. For example, two guids give "VALUES
                    // (?,?),(?,?)" with values [nID, nID, g1, nID, g2], the first nID belonging to
                    // the DELETE.
                    for (i = 1; i <= j; i++)
                    {
                        sb.Append("(?,?)");
                        if (i != j)
                        {
                            sb.Append(",");
                        }
                        AAdd(aParams, nID);
                        AAdd(aParams, guids[i - 1]);
                    }
                }

                SQLQuery oQry = new SQLQuery(sb.ToString(), aParams);

                if (!oQry.Success)
                {
                    oQry.Close();
                    return false;
                }
                oQry.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes only cNumber from the database. If the query fails or finds no row, the old
        /// value stays.
        /// </summary>
        public virtual void UpdateComponentNo(params __Usual[] _1__usuals_1_)
        {
            SQLQuery oQry = new SQLQuery("SELECT component_number, no FROM tdb_component WHERE id=?", new __Array(nID));
            if (oQry.Success && !oQry.EOF)
            {
                cNumber = oQry.FieldGetByName("component_number").FromDBToString();
            }

            oQry.Close();
        }

        /// <summary>
        /// Loads every component in the project that has at least one of the given import guids
        /// mapped. It returns them in component_number order as a new ArrayList, which is empty if
        /// the query fails or nothing matches.
        /// </summary>
        public static ArrayList GetComponentsFromGuids(Project oProject, string[] guids)
        {
            var sb = new StringBuilder();
            int i, j;
            __Array aParams = new __Array(oProject.Number);
            // Builds one ? per guid, without a trailing comma. For example, three guids give
            // "?,?,?" and values [project number, g1, g2, g3]. With an empty array the list is
            // empty and the text becomes "IN ()".
            for (j = guids.Length, i = 1; i <= j; i++)
            {
                if (i != j)
                {
                    sb.Append("?,");
                }
                else
                {
                    sb.Append("?");
                }
                AAdd(aParams, guids[i - 1]);
            }
            // The placeholder list is placed straight into the IN clause, and the guid values
            // themselves go in as parameters after the project number.
            var guidsForQuery = sb.ToString();
            //---------------------------------------------------------------
            // Components
            var query = new SQLQuery(@"
 SELECT c.*, cl.name
        AS classification_name, 
                sys.location, 
                sup.name
        AS supplier_name, 
                sup.organization_no
        AS supplier_org_no, 
                m.name
        AS manufacturer_name, 
                m.organization_no
        AS manufacturer_org_no, 
                r.room_func_no, 
                r.arcitect_no, 
                r.user_room_no, 
                r.name
        AS room_name, 
                r.description
        AS room_description, 
                can_user_edit_in_tdb_contract(c.contract_no, c.project_id)
        AS editable, 
                contr.no || ' - ' 
        || contr.name as contract_text,  
                std.name
        AS std_name, 
                std_man.name::text
        AS std_manufacturer_name, 
                std_man.organization_no::text AS std_manufacturer_org_no, 
                std_sup.name::text
        AS std_supplier_name, 
                std_sup.organization_no::text AS std_supplier_org_no, 
                std.product_name
        AS std_product_name, 
                std.alternative_no
        AS std_alternative_no, 
                file_count.file_count AS document_count  FROM tdb_component c 
JOIN tdb_system sys ON (c.system = sys.id)  
                        LEFT JOIN room r ON (r.id=c.room_id) 
                LEFT JOIN supplier sup ON sup.supplier_id=c.supplier 
                        LEFT JOIN supplier m ON m.supplier_id=c.manufacturer 
                LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) 
                        LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id 
                LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier 
                        LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer 
                LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id), tdb_component_classification cl  
        WHERE (cl.classification=c.classification)  
    AND c.project_id = ?
    AND c.id IN (SELECT component FROM tdb_component_import_instances WHERE instance_guid IN ("+guidsForQuery+")) ORDER BY component_number", aParams, false);
            var result = new ArrayList();
            if (query.Success)
            {
                // Each component loads from the current row of the shared query, which Load leaves
                // open. If one row fails to load the loop stops, so only the components before it
                // are returned, and no message is shown.
                while (!query.EOF)
                {
                    TdbComponent oComp = new TdbComponent((int)query.FieldGetByName("id"), oProject);
                    if (!oComp.Load(query))
                    {
                        break;
                    }

                    result.Add(oComp);

                    query.Skip(1);
                }
            }
            query.Close();
            return result;
        }
    }
}
