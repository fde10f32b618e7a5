/*
 * Represents one TDB system record of a project, loaded from and written to the tdb_system table
 * through parameterised SQLQuery calls. Load fills the fields from a query row, either one the
 * caller supplies or one it runs itself. Save inserts, deletes or updates the row depending on
 * lNew, lDeleted and lHasChanged. Setters of saved fields raise lHasChanged only when the value
 * differs, so Save skips the UPDATE for an untouched record. Components are loaded lazily into the
 * cached aComponents array and are saved or renumbered from Save. Relations, GetFiles and Copy
 * query related systems, files and maintenance links on each call without caching.
 */
using System;

using Torvoza.Galtenix.Library;
using VO;
using XSharp;

using Functions = Library_XSharp.Functions;


namespace Torvoza.Galtenix.Classes
{
    public class TdbSystem : TdbAbstractSystem
    {
        /// <summary>A TDB system of the project, with no components yet; id 0 makes a new one.</summary>
        public TdbSystem(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)XSharp.__Usual.ToObject(oProject))
        {
            // Starts as an empty array, which the Components getter treats as not yet loaded and
            // fills from the database on first access.
            aComponents = new XSharp.__Array();
        }

        protected string cLocation;

        protected string cLocationDescription;

        /// <summary>
        /// Room id stored in tdb_system.room_id; 0 means no room, and Load and the Room setter keep
        /// it in step with oRoom.
        /// </summary>
        protected int nRoomId;

        /// <summary>
        /// Room object built in Load from the joined room columns and read by the Room* display
        /// getters; Save writes only nRoomId, not this object.
        /// </summary>
        protected Room oRoom;

        protected string cResponsibility;

        protected string cStatus;

        protected string cQuantityUnit;

        protected string cContractNo;

        /// <summary>
        /// Display text of the contract as number, ' - ', name, read from the joined tdb_contract
        /// row in Load and after an insert in Save; it has no setter and is never written back.
        /// </summary>
        protected string cContractText;

        /// <summary>
        /// Classification number read in Load; ClassificationNumber prefers the parent's number and
        /// falls back to this value only when there is no parent.
        /// </summary>
        protected string cClassificationNumber;

        /// <summary>
        /// Count of files mapped to the system, taken from the document_count join column in Load.
        /// </summary>
        protected int nDocumentCount;

        protected string cNS3420Code;

        protected string cNS3420Text;

        protected string cNS3420SubText;

        protected string cNS3420Version;

        protected int nNS3420PostNo;

        protected int nManufacturerId;

        protected int nSupplierId;

        /// <summary>
        /// Manufacturer and supplier names and organisation numbers come from supplier joins in
        /// Load; Save sends only the two ids, so these four fields are display copies.
        /// </summary>
        protected string cManufacturerName;

        protected string cSupplierName;

        protected string cManufacturerOrgNo;

        protected string cSupplierOrgNo;

        /// <summary>
        /// The getter returns an empty string and the setter discards the value, so a system
        /// neither loads nor saves this property.
        /// </summary>
        public virtual string AlternativeNo
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public virtual string ClassificationNumber
        {
            get
            {
                {
                    // A parent is cast to TdbSystemClassification; when one is set, its Number
                    // takes precedence over the stored cClassificationNumber.
                    if (!XSharp.RT.Functions.Empty(oParent))
                    {
                        return ((TdbSystemClassification)oParent).Number;
                    }

                    return cClassificationNumber;
                }
            }
            set
            {
                string uValue = value;
                // Only a real change marks the record dirty, so writing back the same value leaves
                // Save with nothing to update.
                if (!Functions.StrEquals(cClassificationNumber, uValue))
                {
                    lHasChanged = true;
                    cClassificationNumber = uValue;
                }
            }
        }

        /// <summary>
        /// Looks up the classification by ClassificationNumber in the manager's hashtable, so it
        /// follows the parent's number when a parent is set; the entry is cast to
        /// TdbSystemClassification.
        /// </summary>
        public virtual TdbSystemClassification Classification => (TdbSystemClassification)((TdbManager)oProject.TdbManager).GetSystemClassificationsHashTable()[ClassificationNumber];

        public override XSharp.__Array Components
        {
            get
            {
                // Empty is true for the zero-length array the constructor stores, so a system
                // whose query returns no rows stays empty and is queried again on the next access.
                if (XSharp.RT.Functions.Empty(aComponents))
                {
                    // A fresh array replaces the old one before loading; each component read below
                    // is added to it through AddComponent.
                    aComponents = new XSharp.__Array(new __Usual[0]);
                    // Reads every component of this system, ordered by component_number, with
                    // names from joined room, supplier, manufacturer, contract and
                    // standard-component rows. The classification table is joined in the WHERE
                    // clause, so a component without a matching classification row is not
                    // returned. document_count adds files mapped to the component to files mapped
                    // to its standard component: 2 own and 3 standard files give 5, and COALESCE
                    // counts a missing side as 0.
                    SQLQuery sQLQuery = new SQLQuery("SELECT c.*,\r\n\t\t\t   cl.name AS classification_name,\r\n\t\t\t   sys.location,\r\n\t\t\t   sup.name AS supplier_name, \r\n\t\t\t   sup.organization_no AS supplier_org_no,\r\n\t\t\t   m.name AS manufacturer_name, \r\n\t\t\t   m.organization_no AS manufacturer_org_no,\r\n\t\t\t   r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description,\r\n\t\t\t   can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable,\r\n       contr.no || ' - ' || contr.name as contract_text, \r\n                                                       std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count \r\n" +
                        "        FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) \r\n" +
                        "  LEFT JOIN room r ON (r.id=c.room_id)\r\n" +
                        "  LEFT JOIN supplier sup ON sup.supplier_id=c.supplier\r\n" +
                        "  LEFT JOIN supplier m ON m.supplier_id=c.manufacturer\r\n" +
                        "  LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id)\r\n" +
                        "  LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id\r\n" +
                        "        LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier\r\n" +
                        "        LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer\r\n" +
                        "        LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id)\r\n" +
                        "       , tdb_component_classification cl\r\n" +
                        "  WHERE (cl.classification=c.classification)\r\n" +
                        "  AND c.system =? ORDER BY c.component_number", new __Array(new __Usual[1] { (__Usual)ID }), false);
                    // On a failed query the caller gets a new empty array, and aComponents stays
                    // empty, so the next access tries the query again.
                    if (!sQLQuery.Success)
                    {
                        sQLQuery.Close();
                        return new XSharp.__Array(new __Usual[0]);
                    }
                    while (!sQLQuery.EOF)
                    {
                        // The component is constructed with the row's id and then filled from the
                        // current row of this same query.
                        TdbComponent tdbComponent = new TdbComponent((int)sQLQuery.FieldGetByName("id"), oProject);
                        if (!tdbComponent.Load(sQLQuery))
                        {
                            // One component that fails to load stops the loop. The components
                            // added before it stay cached.
                            new ErrorBox(new __Usual[2] { __Usual._NIL, "ERROR: Unable to load component. TdbSystem:Components" }).Show();
                            break;
                        }
                        AddComponent(tdbComponent);
                        // Skip(1) advances to the next row; reaching EOF ends the loop.
                        sQLQuery.Skip(1);
                    }
                    // Closed both after the last row and after a break on a failed component load.
                    sQLQuery.Close();
                }

                return aComponents;
            }
        }

        /// <summary>
        /// Two context-menu entries, each given as a three-element array of an id, NIL and true.
        /// </summary>
        public override XSharp.__Array ContextMenuAIDs => new XSharp.__Array(new XSharp.__Usual[2]
        {
            (__Usual)new XSharp.__Array(new __Usual[3]
            {
                (__Usual)1230,
                __Usual._NIL,
                (__Usual)true
            }),
            (__Usual)new XSharp.__Array(new __Usual[3]
            {
                (__Usual)1247,
                __Usual._NIL,
                (__Usual)true
            })
        });

        public virtual string ContractNo
        {
            get
            {
                return cContractNo;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(uValue, cContractNo))
                {
                    cContractNo = uValue;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Read-only; setting ContractNo does not change it, and only Load or the read-back after
        /// an insert in Save refresh it.
        /// </summary>
        public virtual string ContractText => cContractText;

        /// <summary>
        /// A new factory object is created on every access.
        /// </summary>
        public override LevelItemFactory Factory => new TdbSystemLevelItemFactory();

        /// <summary>
        /// Setter only; the value is discarded and nothing is marked changed.
        /// </summary>
        public virtual bool IsTypeUnique
        {
            set
            {
            }
        }

        public virtual string IsTypeUniqueText => "";

        public virtual string Location
        {
            get
            {
                return cLocation;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(cLocation, uValue))
                {
                    lHasChanged = true;
                    cLocation = uValue;
                }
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
                string uValue = value;
                if (!Functions.StrEquals(cLocationDescription, uValue))
                {
                    lHasChanged = true;
                    cLocationDescription = uValue;
                }
            }
        }

        /// <summary>
        /// Id written to tdb_system.manufacturer by Save; ManufacturerName and ManufacturerOrgNo
        /// are not refreshed when it changes.
        /// </summary>
        public virtual int ManufacturerId
        {
            get
            {
                return nManufacturerId;
            }
            set
            {
                int num = value;
                if (num != nManufacturerId)
                {
                    nManufacturerId = num;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// The setter changes only the display value and leaves lHasChanged alone, because Save
        /// does not send the name.
        /// </summary>
        public virtual string ManufacturerName
        {
            get
            {
                return cManufacturerName;
            }
            set
            {
                string uValue = value;
                cManufacturerName = uValue;
            }
        }

        public virtual string ManufacturerOrgNo
        {
            get
            {
                return cManufacturerOrgNo;
            }
            set
            {
                string uValue = value;
                cManufacturerOrgNo = uValue;
            }
        }

        /// <summary>
        /// NS3420 code, text, version, sub text and post number are saved to ns3420_code,
        /// ns3420_text, ns3420_revision, ns3420_sub_text and ns3420_runno; the version is stored in
        /// the revision column.
        /// </summary>
        public virtual string NS3420Code
        {
            get
            {
                return cNS3420Code;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(uValue, cNS3420Code))
                {
                    cNS3420Code = uValue;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// After an insert Save reads ns3420_runno back, so a value set before the first save is
        /// replaced by what the database stored.
        /// </summary>
        public virtual int NS3420PostNo
        {
            get
            {
                return nNS3420PostNo;
            }
            set
            {
                int num = value;
                if (num != nNS3420PostNo)
                {
                    nNS3420PostNo = num;
                    lHasChanged = true;
                }
            }
        }

        public virtual string NS3420SubText
        {
            get
            {
                return cNS3420SubText;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(uValue, cNS3420SubText))
                {
                    cNS3420SubText = uValue;
                    lHasChanged = true;
                }
            }
        }

        public virtual string NS3420Text
        {
            get
            {
                return cNS3420Text;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(uValue, cNS3420Text))
                {
                    cNS3420Text = uValue;
                    lHasChanged = true;
                }
            }
        }

        public virtual string NS3420Version
        {
            get
            {
                return cNS3420Version;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(uValue, cNS3420Version))
                {
                    cNS3420Version = uValue;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// ProductName, QuantityStrVal, Quantity and QuantityUnit are empty for a system: getters
        /// return an empty string and setters ignore the value.
        /// </summary>
        public virtual string ProductName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public virtual string QuantityStrVal => "";

        public virtual int Quantity
        {
            set
            {
            }
        }

        public virtual string QuantityUnit
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Value read at Load time; nothing in this class updates it afterwards.
        /// </summary>
        public virtual int DocumentCount => nDocumentCount;

        /// <summary>
        /// Builds a new list on every access, with one TdbSystemConnection for each
        /// tdb_system_relation row that has this system on either side.
        /// </summary>
        public virtual XSharp.__Array Relations
        {
            get
            {
                XSharp.__Array result = new XSharp.__Array(new XSharp.__Usual[0]);
                TdbManager tdbManager = (TdbManager)oProject.TdbManager;
                // The two halves of the UNION ALL select the other system of each relation: the
                // first where this system is relating_system, the second where it is
                // related_system. nID is bound once for each half's placeholder, and rel.* adds
                // the relation's columns, including role, to every row. The final ORDER BY sorts
                // the whole union by system_number.
                SQLQuery sQLQuery = new SQLQuery("SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count , rel.*  \r\n" +
                        "FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) \r\n" +
                        " LEFT JOIN room r ON (r.id=t.room_id)\r\nLEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id)\r\nLEFT JOIN supplier sup ON sup.supplier_id=t.supplier\r\nLEFT JOIN supplier m ON m.supplier_id=t.manufacturer\r\nLEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id)\r\n , tdb_system_relation rel \r\n" +
                        " WHERE relating_system = ? AND rel.related_system = t.id \r\n" +
                        "UNION ALL\r\n" +
                        "SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count , rel.*  \r\n" +
                        "FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) \r\n" +
                        " LEFT JOIN room r ON (r.id=t.room_id)\r\nLEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id)\r\nLEFT JOIN supplier sup ON sup.supplier_id=t.supplier\r\nLEFT JOIN supplier m ON m.supplier_id=t.manufacturer\r\nLEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id)\r\n , tdb_system_relation rel \r\n" +
                        " WHERE related_system = ? AND rel.relating_system = t.id \r\n" +
                        " ORDER BY system_number", new __Array(new __Usual[2]
                        {
                (__Usual)nID,
                (__Usual)nID
                        }), false);
                if (sQLQuery.Success)
                {
                    while (!sQLQuery.EOF)
                    {
                        // CreateSystem builds the other system from the current row; an empty
                        // result stops the loop and keeps the connections collected so far.
                        TdbSystem tdbSystem = tdbManager.CreateSystem(sQLQuery);
                        if (XSharp.RT.Functions.Empty(tdbSystem))
                        {
                            break;
                        }
                        TdbConnection tdbConnection;
                        // The argument order follows the direction of the relation row. Example:
                        // for this system with id 7 and a row with relating_system 7 and
                        // related_system 12, the connection gets system 12 first and this system
                        // second; when this system is the related one, it goes first.
                        if (sQLQuery.FieldGetByName("relating_system") == (__Usual)nID)
                        {
                            XSharp.__Usual[] aParameters = new XSharp.__Usual[4]
                            {
                            (__Usual)tdbSystem,
                            (__Usual)this,
                            (__Usual)Functions.FromDBToString(sQLQuery.FieldGetByName("role")),
                            (__Usual)oProject
                            };
                            tdbConnection = new TdbSystemConnection(aParameters);
                        }
                        else
                        {
                            XSharp.__Usual[] aParameters = new XSharp.__Usual[4]
                            {
                            (__Usual)this,
                            (__Usual)tdbSystem,
                            (__Usual)Functions.FromDBToString(sQLQuery.FieldGetByName("role")),
                            (__Usual)oProject
                            };
                            tdbConnection = new TdbSystemConnection(aParameters);
                        }
                        // Connections read from the database are marked as not new.
                        tdbConnection.IsNew = false;
                        XSharp.RT.Functions.AAdd(result, (__Usual)tdbConnection);
                        sQLQuery.Skip(1);
                    }
                }
                // Closed whether or not the query succeeded; a failed query yields an empty list.
                sQLQuery.Close();
                return result;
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
                string uValue = value;
                if (!Functions.StrEquals(uValue, cResponsibility))
                {
                    cResponsibility = uValue;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Setter only. It marks the record changed even when the same room is set again, and an
        /// empty value clears oRoom and sets nRoomId to 0.
        /// </summary>
        public virtual Room Room
        {
            set
            {
                Room room = value;
                if (XSharp.RT.Functions.Empty(room))
                {
                    oRoom = null;
                    nRoomId = 0;
                }
                else
                {
                    oRoom = room;
                    nRoomId = room.ID;
                }

                lHasChanged = true;
            }
        }

        /// <summary>
        /// This and the other Room* getters return an empty string when no room object is set.
        /// </summary>
        public virtual string RoomArchitectNumber
        {
            get
            {
                if (!XSharp.RT.Functions.Empty(oRoom))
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
                if (!XSharp.RT.Functions.Empty(oRoom))
                {
                    return oRoom.RoomFunctionNumber;
                }

                return "";
            }
        }

        /// <summary>
        /// Joins function number, architect number and user room number with ' / ', leaving out
        /// either of the last two when empty. Example: 101, A12 and U3 give '101 / A12 / U3'; with
        /// no architect number the result is '101 / U3'. Without a room the result is empty.
        /// </summary>
        public virtual string RoomFuncNoAndArchitectNo
        {
            get
            {
                string strResult = "";
                strResult = "";
                if (!XSharp.RT.Functions.Empty(oRoom))
                {
                    strResult = oRoom.RoomFunctionNumber;
                    if (!XSharp.RT.Functions.Empty(oRoom.ArcitectNumber))
                    {
                        strResult = strResult + " / " + oRoom.ArcitectNumber;
                    }

                    if (!XSharp.RT.Functions.Empty(oRoom.UserRoomNumber))
                    {
                        strResult = strResult + " / " + oRoom.UserRoomNumber;
                    }
                }

                return strResult;
            }
        }

        /// <summary>
        /// Setting RoomId changes only the id and leaves oRoom as it was, so the Room* display
        /// getters keep the old room until Load runs again.
        /// </summary>
        public virtual int RoomId
        {
            get
            {
                return nRoomId;
            }
            set
            {
                int num = value;
                if (num != nRoomId)
                {
                    lHasChanged = true;
                    nRoomId = num;
                }
            }
        }

        public virtual string RoomName
        {
            get
            {
                if (!XSharp.RT.Functions.Empty(oRoom))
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
                if (!XSharp.RT.Functions.Empty(oRoom))
                {
                    return oRoom.UserRoomNumber;
                }

                return "";
            }
        }

        /// <summary>
        /// For a new record Save overwrites this value with the first of the manager's element
        /// status options.
        /// </summary>
        public virtual string Status
        {
            get
            {
                return cStatus;
            }
            set
            {
                string uValue = value;
                if (!Functions.StrEquals(cStatus, uValue))
                {
                    lHasChanged = true;
                    cStatus = uValue;
                }
            }
        }

        /// <summary>
        /// Key built from the type name and id, for example 'TdbSystem42' for id 42; the id part
        /// changes once Save assigns an id to a new record.
        /// </summary>
        public override string StrId => "TdbSystem" + XSharp.RT.Functions.AsString((__Usual)nID);

        public virtual int SupplierId
        {
            get
            {
                return nSupplierId;
            }
            set
            {
                int num = value;
                if (num != nSupplierId)
                {
                    nSupplierId = num;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Like ManufacturerName, a display value whose setter does not mark the record changed;
        /// the same holds for SupplierOrgNo.
        /// </summary>
        public virtual string SupplierName
        {
            get
            {
                return cSupplierName;
            }
            set
            {
                string uValue = value;
                cSupplierName = uValue;
            }
        }

        public virtual string SupplierOrgNo
        {
            get
            {
                return cSupplierOrgNo;
            }
            set
            {
                cSupplierOrgNo = value;
            }
        }

        public override int TreeImageIndex => 2;

        /// <summary>
        /// Localised text looked up under LANG_SYSTEM.
        /// </summary>
        public override string TypeText => Languages.Language.GetLang("LANG_SYSTEM");

        /// <summary>
        /// Goes through Components, so the first call loads the components from the database.
        /// </summary>
        public virtual object[] GetComponents()
        {
            return Functions.ToDotNetArray(Components);
        }

        /// <summary>
        /// Creates a new system under the same parent and classification, then copies components,
        /// specification, fields, maintenance links and file links to it. Returns null, after a
        /// debug message, when the manager cannot create the system.
        /// </summary>
        public override DBRecord Copy(params XSharp.__Usual[] args)
        {
            TdbManager tdbManager = (TdbManager)oProject.TdbManager;
            TdbSystem tdbSystem = tdbManager.CreateNewSystem(cName, oParent, ClassificationId);
            if (XSharp.RT.Functions.Empty(tdbSystem))
            {
                Functions.DebugOutput(new XSharp.__Usual[1]
                {
                    (__Usual)"ERROR empty system"
                });
                return null;
            }

            // The copy is appended to the parent, so it becomes a sibling of this system.
            if (!XSharp.RT.Functions.Empty(oParent))
            {
                oParent.AppendChild(tdbSystem);
            }

            // Reads the aComponents field directly instead of Components, so it copies only
            // components already loaded and runs no component query.
            uint count = XSharp.RT.Functions.ALen(aComponents);
            for (uint i = 1u; i <= count; i++)
            {
                // Each component is copied through a late-bound Copy call; RunNo is then taken
                // from the source component so the copy keeps its run number, and the copy is
                // saved right after being added to the new system.
                TdbComponent tdbComponent = (TdbComponent)__Usual.ToObject(XSharp.RT.Functions.__InternalSend(aComponents[(int)i - 1], "Copy", new __Usual[0]));
                tdbComponent.RunNo = (string)XSharp.RT.Functions.IVarGet(__Usual.ToObject(aComponents[(int)i - 1]), "RunNo");
                tdbSystem.AddComponent(tdbComponent);
                tdbComponent.Save();
            }

            // Specification data is copied in the database from this system's id to the new one.
            tdbSystem.CopySpesificationFrom(nID);
            tdbSystem.Description = cDescription;
            tdbSystem.Guid = cGuid;
            tdbSystem.Location = cLocation;
            tdbSystem.LocationDescription = cLocationDescription;
            // Going through the Room property copies both the room object and its id, or clears
            // both when this system has no room.
            tdbSystem.Room = oRoom;
            // The contract number is passed through the manager's GetContractNo rather than copied
            // as is.
            tdbSystem.ContractNo = tdbManager.GetContractNo(cContractNo);
            tdbSystem.Responsibility = cResponsibility;
            tdbSystem.NS3420Code = cNS3420Code;
            tdbSystem.NS3420Text = cNS3420Text;
            tdbSystem.NS3420Version = cNS3420Version;
            tdbSystem.NS3420PostNo = nNS3420PostNo;
            tdbSystem.NS3420SubText = cNS3420SubText;
            tdbSystem.ManufacturerName = cManufacturerName;
            tdbSystem.ManufacturerOrgNo = cManufacturerOrgNo;
            tdbSystem.ManufacturerId = nManufacturerId;
            tdbSystem.SupplierName = cSupplierName;
            tdbSystem.SupplierOrgNo = cSupplierOrgNo;
            tdbSystem.SupplierId = nSupplierId;
            // The copy is made editable whatever this system's own lEditable is.
            tdbSystem.Editable = true;
            // Duplicates each maintenance link of this system for the new id with one INSERT ...
            // SELECT.
            SQLQuery sQLQuery = new SQLQuery("INSERT INTO tdb_maintenance_system(system_id, maintenance_id) SELECT ?, maintenance_id FROM tdb_maintenance_system WHERE system_id = ?", new __Array(new __Usual[2]
            {
                (__Usual)tdbSystem.ID,
                (__Usual)nID
            }), false);
            sQLQuery.Close();
            // Only files that are not read-only are linked to the copy; each gets a new
            // TdbSystemFile of the copy that records the existing file id in its file map.
            XSharp.__Array files = GetFiles();
            count = XSharp.RT.Functions.ALen(files);
            for (uint i = 1u; i <= count; i++)
            {
                FileRecord fileRecord = (FileRecord)__Usual.ToObject(files[(int)i - 1]);
                if (!fileRecord.ReadOnly)
                {
                    tdbSystem.NewFile()._InsertInFileMap(fileRecord.ID);
                }
            }

            return tdbSystem;
        }

        /// <summary>
        /// Returns false for an empty id or a failed database call, and otherwise the query's
        /// success.
        /// </summary>
        public virtual bool CopySpesificationFrom(int nFromId)
        {
            if (XSharp.RT.Functions.Empty(nFromId))
            {
                Functions.DebugOutput(new XSharp.__Usual[1]
                {
                    (__Usual)"ERROR: Unable to copy spec from empty id"
                });
                return false;
            }

            // Copying from itself shows an error box for three seconds and returns true without
            // touching the database.
            if (nFromId == nID)
            {
                new InfoBox(new __Usual[3]
                {
                    __Usual._NIL,
                    Languages.Language.GetLang("LANG_ERROR"),
                    Languages.Language.GetLang("LANG_UNABLE_TO_COPY_SPESIFICATION_FROM_SELF")
                }).Show(3);
                return true;
            }

            // The database function receives the source id first and this system's id second.
            SQLQuery sQLQuery = new SQLQuery("SELECT tdb_copy_system_spesification(?,?)", new __Array(new __Usual[2]
            {
                (__Usual)nFromId,
                (__Usual)nID
            }), false);
            bool result = sQLQuery.Success;
            sQLQuery.Close();
            return result;
        }

        /// <summary>
        /// Builds a fresh GetTdbFilesForSystemManager for this system on every call and returns its
        /// file list; nothing is cached.
        /// </summary>
        public override XSharp.__Array GetFiles(params XSharp.__Usual[] args)
        {
            XSharp.__Usual[] aParameters = new XSharp.__Usual[2] { (__Usual)this, (__Usual)oProject };
            GetTdbFilesForSystemManager getTdbFilesForSystemManager = new GetTdbFilesForSystemManager(aParameters);
            getTdbFilesForSystemManager.TdbItem = this;
            return getTdbFilesForSystemManager.GetFiles();
        }

        /// <summary>
        /// Fills the fields from the current row of oQuery, or runs its own single-row query when
        /// oQuery is empty. The row must carry the joined columns read below, such as
        /// contract_text, classification_number and document_count, which Relations also selects
        /// for this reason.
        /// </summary>
        public override bool Load(SQLQuery oQuery)
        {
            // flag records that this method opened the query, so only then is it closed here; a
            // query passed in stays open for the caller to advance.
            bool flag = false;
            if (XSharp.RT.Functions.Empty(oQuery))
            {
                flag = true;
                // Restricts by both project number and id, so a system of another project is not
                // found.
                oQuery = new SQLQuery("SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count  \r\n" +
                    "FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) \r\n" +
                    " LEFT JOIN room r ON (r.id=t.room_id)\r\nLEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id)\r\nLEFT JOIN supplier sup ON sup.supplier_id=t.supplier\r\nLEFT JOIN supplier m ON m.supplier_id=t.manufacturer\r\nLEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) \r\n" +
                    " WHERE t.project_id=? \r\n" +
                    " AND t.id = ?", new __Array(new __Usual[2]
                    {
                        (__Usual)oProject.Number,
                        (__Usual)nID
                    }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
            }

            // base.Load reads the common columns first; the fields below are read only when it
            // succeeds.
            if (base.Load(oQuery))
            {
                cLocation = Functions.FromDBToString(oQuery.FieldGetByName("location"));
                cLocationDescription = Functions.FromDBToString(oQuery.FieldGetByName("location_description"));
                nRoomId = Functions.FromDBToInt(oQuery.FieldGetByName("room_id"));
                // Room id 0 means no room, so oRoom is cleared. The room is built
                // from the joined columns and not loaded separately.
                if (!XSharp.RT.Functions.Empty(nRoomId))
                {
                    oRoom = new Room(nRoomId, oProject, null, false);
                    oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
                    oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
                    oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("room_name"));
                    oRoom.Description = Functions.FromDBToString(oQuery.FieldGetByName("room_description"));
                    oRoom.UserRoomNumber = Functions.FromDBToString(oQuery.FieldGetByName("user_room_no"));
                }
                else
                {
                    oRoom = null;
                }

                cStatus = oQuery.FieldGetStringByName("status");
                cResponsibility = oQuery.FieldGetStringByName("responsibility");
                cContractNo = oQuery.FieldGetStringByName("contract_no");
                cContractText = oQuery.FieldGetStringByName("contract_text");
                // classification_number is the system_number of the classification row joined on
                // classification_id.
                cClassificationNumber = oQuery.FieldGetStringByName("classification_number");
                nDocumentCount = oQuery.FieldGetIntByName("document_count");
                cNS3420Code = Functions.FromDBToString(oQuery.FieldGetByName("ns3420_code"));
                cNS3420Text = Functions.FromDBToString(oQuery.FieldGetByName("ns3420_text"));
                // ns3420_revision fills the NS3420Version field.
                cNS3420Version = Functions.FromDBToString(oQuery.FieldGetByName("ns3420_revision"));
                cNS3420SubText = Functions.FromDBToString(oQuery.FieldGetByName("ns3420_sub_text"));
                nNS3420PostNo = Functions.FromDBToInt(oQuery.FieldGetByName("ns3420_runno"));
                nManufacturerId = Functions.FromDBToInt(oQuery.FieldGetByName("manufacturer"));
                cManufacturerName = Functions.FromDBToString(oQuery.FieldGetByName("manufacturer_name"));
                cManufacturerOrgNo = Functions.FromDBToString(oQuery.FieldGetByName("manufacturer_org_no"));
                nSupplierId = Functions.FromDBToInt(oQuery.FieldGetByName("supplier"));
                cSupplierName = Functions.FromDBToString(oQuery.FieldGetByName("supplier_name"));
                cSupplierOrgNo = Functions.FromDBToString(oQuery.FieldGetByName("supplier_org_no"));
                // Users whose TdbRights value is at or below TDB_PROJECT_ADMIN get the editable
                // flag computed by can_user_edit_in_tdb_contract for the row; anyone else gets a
                // read-only record.
                if (oProject.User.TdbRights <= TdbRights.TDB_PROJECT_ADMIN)
                {
                    lEditable = Functions.FromDBToLogic(oQuery.FieldGetByName("editable"));
                }
                else
                {
                    lEditable = false;
                }

                if (flag)
                {
                    oQuery.Close();
                }

                // Load writes the fields directly, not through the setters, and clears the flag so
                // the loaded record starts unchanged.
                lHasChanged = false;
                return true;
            }

            // The self-opened query is closed on the failure path too.
            if (flag)
            {
                oQuery.Close();
            }

            return false;
        }

        /// <summary>
        /// Only a TdbComponent can be moved here. Returns false for any other record type, when the
        /// component already belongs to this system, or when saving it fails; otherwise it
        /// reassigns the component, marks it changed and saves it at once.
        /// </summary>
        public override bool MoveTo(DBRecord oDBRecord)
        {
            if (XSharp.RT.Functions.IsInstanceOfUsual((__Usual)oDBRecord, "tdbcomponent"))
            {
                TdbComponent tdbComponent = (TdbComponent)oDBRecord;
                if (tdbComponent.System == this)
                {
                    return false;
                }

                tdbComponent.System = this;
                tdbComponent.HasChanged = true;
                if (tdbComponent.Save())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates an unsaved file record with id 0 owned by this system and hands it the project's
        /// file service manager.
        /// </summary>
        public override FileRecord NewFile(params XSharp.__Usual[] args)
        {
            FileServiceManager fileServiceManager = oProject.FileServiceManager;
            XSharp.__Usual[] aParameters = new XSharp.__Usual[3]
            {
                (__Usual)0,
                (__Usual)this,
                (__Usual)oProject
            };
            TdbSystemFile tdbSystemFile = new TdbSystemFile(aParameters);
            tdbSystemFile.FileServiceManager = fileServiceManager;
            return tdbSystemFile;
        }

        /// <summary>
        /// A new record is inserted, a deleted one removed and a changed one updated; an unchanged
        /// existing record does nothing and returns true. The checks run in that order, so a record
        /// that is both new and deleted is inserted.
        /// </summary>
        public override bool Save()
        {
            if (lNew)
            {
                // A new record starts with the manager's first status option, or an empty string
                // when there are none, whatever cStatus held before.
                XSharp.__Array aStatusOptions = ((TdbManager)oProject.TdbManager).ElementStatusOptions;
                cStatus = (string)((aStatusOptions != null && XSharp.RT.Functions.ALen(aStatusOptions) > 0u) ? aStatusOptions[0] : (__Usual)string.Empty);
            }

            // Values in the column order of the INSERT and UPDATE below; nParentID goes to
            // classification_id, matching the parent being the classification.
            XSharp.__Array aSendData = new XSharp.__Array(new __Usual[19]
            {
                (__Usual)nParentID,
                (__Usual)oProject.Number,
                (__Usual)cName,
                (__Usual)cDescription,
                (__Usual)cRunNo,
                (__Usual)cLocation,
                (__Usual)cLocationDescription,
                (__Usual)cResponsibility,
                (__Usual)cStatus,
                (__Usual)cContractNo,
                (__Usual)nRoomId,
                (__Usual)cNS3420Code,
                (__Usual)cNS3420Text,
                (__Usual)cNS3420Version,
                (__Usual)cNS3420SubText,
                (__Usual)nNS3420PostNo,
                (__Usual)nSupplierId,
                (__Usual)nManufacturerId,
                (__Usual)cGuid
            });
            // The run number gets a true flag only for a new record.
            bool lBindRunNo;
            if (lNew)
            {
                lBindRunNo = true;
            }
            else
            {
                lBindRunNo = false;
            }

            // One flag per value in aSendData, passed as the third SQLQuery argument; both arrays
            // must keep the same length and order, or values and flags fall out of step.
            XSharp.__Array aSendQueryDataBinding = new XSharp.__Array(new __Usual[19]
            {
                (__Usual)false,
                (__Usual)false,
                (__Usual)true,
                (__Usual)true,
                (__Usual)lBindRunNo,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true,
                (__Usual)true
            });
            if (lNew)
            {
                // The id comes from the tdb_system_id_seq sequence before the INSERT, so it can be
                // written explicitly and is known at once.
                SQLQuery sQLQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[1] { (__Usual)"public.tdb_system_id_seq" }));
                if (!sQLQuery.Success)
                {
                    sQLQuery.Close();
                    return false;
                }

                nID = Functions.FromDBToInt(sQLQuery.FieldGet(1));
                sQLQuery.Close();
                // The id and a false flag are put in front of the data and flag arrays, giving 20
                // values for the 20 placeholders.
                sQLQuery = new SQLQuery("INSERT INTO tdb_system (id, classification_id, project_id, name, description, no, location, location_description, responsibility, status, contract_no, room_id, ns3420_code, ns3420_text, ns3420_revision, ns3420_sub_text, ns3420_runno, supplier, manufacturer, guid) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", Functions.ArrayMerge(new XSharp.__Array(new __Usual[1] { (__Usual)nID }), aSendData), Functions.ArrayMerge(new XSharp.__Array(new __Usual[1] { (__Usual)false }), aSendQueryDataBinding));
                if (!sQLQuery.Success)
                {
                    sQLQuery.Close();
                    return false;
                }

                // lNew is cleared as soon as the INSERT succeeds, so a later Save updates instead
                // of inserting again.
                lNew = false;
                sQLQuery.Close();
                // Reads back the values the database holds after the insert: system number, run
                // number, contract text and NS3420 post number.
                sQLQuery = new SQLQuery("SELECT system_number, t.no, contr.no || ' - ' || contr.name as contract_text, ns3420_runno FROM tdb_system t LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) WHERE t.id=?", new __Array(new __Usual[1] { (__Usual)nID }));
                cNumber = Functions.FromDBToString(sQLQuery.FieldGetByName("system_number"));
                cRunNo = Functions.FromDBToString(sQLQuery.FieldGetByName("no"));
                cContractText = Functions.FromDBToString(sQLQuery.FieldGetByName("contract_text"));
                nNS3420PostNo = Functions.FromDBToInt(sQLQuery.FieldGetByName("ns3420_runno"));
                sQLQuery.Close();
                // Components are saved only after the system has its id, through a late-bound save
                // call on each.
                uint count = XSharp.RT.Functions.ALen(aComponents);
                for (uint i = 1u; i <= count; i++)
                {
                    XSharp.RT.Functions.__InternalSend(aComponents[(int)i - 1], "save", new __Usual[0]);
                }
            }
            else if (lDeleted)
            {
                // Deletion returns at once and touches neither components nor flags.
                SQLQuery sQLQuery = new SQLQuery("DELETE FROM tdb_system WHERE id = ?", new __Array(new __Usual[1] { (__Usual)nID }), false);
                if (!sQLQuery.Success)
                {
                    sQLQuery.Close();
                    return false;
                }

                sQLQuery.Close();
                return true;
            }
            else if (lHasChanged)
            {
                // nID is appended with a false flag so it binds to the WHERE id placeholder after
                // the 19 SET columns.
                SQLQuery sQLQuery = new SQLQuery("UPDATE tdb_system SET classification_id=?, project_id=?, name=?, description=?, no=?, location=?, location_description=?, responsibility=?, status=?, contract_no=?, room_id=?, ns3420_code=?, ns3420_text=?, ns3420_revision=?, ns3420_sub_text=?, ns3420_runno=?, supplier=?, manufacturer=?, guid=? WHERE id=?", Functions.ArrayMerge(aSendData, new XSharp.__Array(new __Usual[1] { (__Usual)nID })), Functions.ArrayMerge(aSendQueryDataBinding, new XSharp.__Array(new __Usual[1] { (__Usual)false })));
                if (!sQLQuery.Success)
                {
                    sQLQuery.Close();
                    return false;
                }

                sQLQuery.Close();
                sQLQuery = new SQLQuery("SELECT system_number, no FROM tdb_system WHERE id=?", new __Array(new __Usual[1] { (__Usual)nID }));
                // A missing row after the update is reported as deleted data, and Save returns
                // false without clearing lHasChanged.
                if (!sQLQuery.Success || sQLQuery.EOF)
                {
                    sQLQuery.Close();
                    new InfoBox(new __Usual[3]
                    {
                    __Usual._NIL,
                    Languages.Language.GetLang("LANG_ERROR"),
                    Languages.Language.GetLang("LANG_DATA_DELETED")
                    }).Show();
                    return false;
                }

                // When the stored system number differs from the cached one, each loaded component
                // receives a late-bound UpdateComponentNo call.
                if (!Functions.StrEquals(cNumber, Functions.FromDBToString(sQLQuery.FieldGetByName("system_number"))))
                {
                    cNumber = Functions.FromDBToString(sQLQuery.FieldGetByName("system_number"));
                    uint count = XSharp.RT.Functions.ALen(aComponents);
                    for (uint i = 1u; i <= count; i++)
                    {
                        XSharp.RT.Functions.__InternalSend(aComponents[(int)i - 1], "UpdateComponentNo", new __Usual[0]);
                    }
                }

                // lHasChanged is cleared only on this success path.
                lHasChanged = false;
                sQLQuery.Close();
            }

            return true;
        }
    }
}
