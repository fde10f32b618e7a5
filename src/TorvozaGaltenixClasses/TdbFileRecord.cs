/*
 * Keeps one technical-database file record in step with the database, together with its links to
 * folders and to components and systems. Load reads the file row with its contract and edit
 * rights, and LoadMaps reads the current folder and item links into aFolders and aTdbItems.
 * Setting Folders or TdbItems stores a pending list and raises a flag without writing anything.
 * Save then runs one transaction that updates the row and inserts or deletes map rows for the
 * difference between the loaded and pending lists, then makes the pending lists current. Delete
 * and Save both check first that the row still exists.
 */
using System;
using System.IO;
using System.Linq;

using VO;
using XSharp;
using XSharp.RT;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Extends the Tda file record with atts and folder links
    /// </summary>
    public class TdbFileRecord  : FileRecord
    {
        /// <summary>A document of the technical database (tdb_file); oItem is the item or folder it is shown under.</summary>
        public TdbFileRecord(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
        {
            // Sets the table name to tdb_file and starts the string fields as empty strings rather
            // than null, so comparisons such as the one in the ContractNo setter have a string to
            // work with.
            this.cFileTable = "tdb_file";
            this.cFilePath = "";
            this.cContractNo = "";
            this.cContractText = "";
        }

        /// <summary>
        /// cFilePath is only the local path given to UploadFilePath and is never written to the
        /// database here.
        /// </summary>
        protected string        cFilePath;
        /// <summary>
        /// aFolders and aTdbItems hold the links last read by LoadMaps or committed by Save.
        /// aFoldersIn and aTdbItemsIn hold the pending lists that Save compares against them.
        /// </summary>
        protected __Array       aFolders;
        protected __Array       aFoldersIn;
        protected __Array       aTdbItems;
        protected __Array       aTdbItemsIn;
        /// <summary>
        /// The three change flags are independent: lHasChanged covers the row's own columns, and
        /// the other two cover the folder and item map tables.
        /// </summary>
        protected bool          lFolderHasChanged;
        protected bool          lItemsHasChanged;
        protected string        cContractNo;
        protected string        cContractText;

        /// <summary> The tender nomination contract no. the files relates to </summary>
        public virtual string ContractNo
        {
            get
            {
                return cContractNo;
            }
            set
            {
                var cTemp = value;
                // The record is marked changed only when the new value differs, so assigning the
                // same contract number again does not trigger an UPDATE in Save.
                if (!Library_XSharp.Functions.StrEquals(cTemp, cContractNo))
                {
                    cContractNo = cTemp;
                    lHasChanged = true;
                }
            }
        }
        /// <summary> The text of the associated contract, '1.1 - The actual contract' </summary>
        public virtual string ContractText
        { 
            get
            {
                // Filled only by Load as the contract number and name joined with " - ", and empty
                // when the file has no contract row.
                return cContractText;
            }
        }
        /// <summary> Array of folders the file is placed in </summary>
        public virtual __Array Folders
        {
            get
            {
                // Returns the loaded list, not a list assigned through the setter, so a new
                // assignment is not visible here until Save has committed it.
                return aFolders;
            }
            set
            {
                // Only the pending list is replaced. Save later adds and removes map rows by
                // comparing it with aFolders, and an empty list makes Save delete the file itself.
                aFoldersIn = value;
                lFolderHasChanged = true;
            }
        }
        /// <summary> Array of tda items the file is attached to</summary>
        public virtual __Array TdbItems
        {
            get
            {
                // Reading this property also flags the items as changed. If no pending list exists
                // yet, the pending list is set to this same array, so Save will compare the loaded
                // list with an array that is the same object.
                lItemsHasChanged = true;
                if (aTdbItemsIn == null)
                    aTdbItemsIn = aTdbItems;
                return aTdbItems;
            }
            set
            {
                // The assigned list becomes the target of Save: items found only here are linked,
                // and items found only in aTdbItems are unlinked.
                aTdbItemsIn = value;
                lItemsHasChanged = true;
            }
        }
        /// <summary> Assigns path to file to upload and sets values such as filename, documenttype and file size etc </summary>
        public virtual string UploadFilePath
        {
            get
            {
                return cFilePath;
            }
            set
            {
                // The path is stored even when the file is missing. Name, type and size are
                // cleared first, so a bad path leaves them blank instead of keeping the previous
                // file's values.
                var cPath = value;
                cFilePath = cPath;
                cName = "";
                cDocType = "";
                nSize = 0;
                if (Empty(cPath) || !System.IO.File.Exists(cPath))
                    return;
                // For example, a path ending in plan.v2.pdf gives the name "plan.v2.pdf", the
                // extension ".pdf" and, after the dot is removed, the document type "pdf". A file
                // with no extension keeps an empty type.
                cName = Path.GetFileName(cPath);
                var cTemp = Path.GetExtension(cPath);
                if (!Empty(cTemp))
                {
                    cDocType = cTemp.Replace(".", "");
                }
                var oInfo = new FileInfo(cPath);
                // The size is read from the file system at assignment time and is not updated if
                // the file changes before upload.
                nSize = (uint)oInfo.Length;
            }
        }
        /// <summary>Overloaded. Deletes the file, asking for confirmation if it is attached to several folders or items</summary>
        public override void Delete()
        {
            // A read-only record, as set by Load from the editable column, cannot be deleted.
            // lDeletedFailed records the refusal so that a later Save returns false.
            if (lReadOnly)
            {
                Library_XSharp.Functions.InformationBox( Languages.Language.GetLang("LANG_DELETE") , Languages.Language.GetLang("LANG_MIDAFEN_ERROR_DELETE_FILE_NO_RIGHTS") , oProject.ShellWindow );
                lDeletedFailed = true;
                return;
            }
            // Stops early if another session has already removed the row. AssertFileExists shows
            // its own message when the row is gone.
            if( !AssertFileExists() )
            { 
                lDeletedFailed = true;
                return;
            }
            // The links are reloaded so the counts below reflect the database now, not a list read
            // earlier.
            LoadMaps();
            // If File is attached to more than the folder you are currently viewing
            if( ALen(aFolders) > 1 || ALen(aTdbItems) > 1)
            {
                // The warning text is merged with the item count and then the folder count. For
                // example, a file in one folder and two items still prompts because two is more
                // than one, and answering No marks the delete as failed.
                if( Library_XSharp.Functions.YesNoWarningBox( Languages.Language.GetLang("LANG_DELETE") , Library_XSharp.Functions.StringMergeArray(Languages.Language.GetLang("LANG_MIDAFEN_DELETE_ATTACHED_FILE_WARNING") , new __Array( new __Usual[] { ALen(aTdbItems) , ALen(aFolders) } ))  , oProject.ShellWindow))
                    base.Delete();
                else
                    lDeletedFailed = true;
                return;
            }
            // A file with at most one folder and at most one item is deleted without a prompt.
            base.Delete();
        }

        /// <summary> Overloaded / Loads the file record , and the file folder and stuff</summary>
        public override bool Load(SQLQuery oQuery)
        {
            // lSelf records whether this method opened the query, so it closes only its own query
            // and leaves a query passed in by the caller open for further rows.
            var lSelf = false;
            if (Empty(oQuery))
            {
                lSelf = true;
                // The first parameter feeds can_user_edit_in_tdb_contract and the second selects
                // the file. The LEFT JOINs keep files that have no uploader user or no contract.
                var cQuery = "SELECT * , can_user_edit_in_tdb_contract(t.contract_no, ?) AS editable, contr.no as contract_no, contr.no || ' - ' || contr.name as contract_text FROM tdb_file t LEFT JOIN users u on (t.uploaded_by=u.username) LEFT JOIN tdb_contract contr ON (t.contract_no=contr.no AND t.project_id=contr.project_id) WHERE fileid =?";
                oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { oProject.Number , nID }), false);
                if( !oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
            }
            //Super
            if( base.Load(oQuery))
            {
                //Own
                cContractNo = FromDBToString(oQuery.FieldGetByName("contract_no"));
                // contract_text is built in SQL from the contract number and name, so it is null
                // when no contract matches and is then converted by FromDBToString.
                cContractText = FromDBToString(oQuery.FieldGetByName("contract_text"));
                // Edit rights come from the database function per contract. A file without edit
                // rights also gets overlay icon index 2.
                lReadOnly = !FromDBToLogic(oQuery.FieldGetByName("editable"));
                if (lReadOnly)
                {
                    nOverlayIconIndex = 2;
                }

                // Cleared after all fields are read, so loading itself never counts as an unsaved
                // change.
                lHasChanged = false;
                if (lSelf)
                {
                    oQuery.Close();
                }
                return true;
            }
            if (lSelf)
            {
                oQuery.Close();
            }
            // If the base load fails, no contract or edit fields are read and the record keeps its
            // earlier values for them.
            return false;
        }

        /// <summary> Loads the folders and tda items connected to the file </summary>
        public virtual void LoadMaps(params __Usual[] args)
        {
            SQLQuery oQuery;
            TdbComponent oComponent;
            TdbSystem oSystem;
            // Components and systems from all three queries go into this one list, which is sorted
            // and stored as aTdbItems.
            var aDbItems = new __Array(new __Usual[] { });
            // The cast assumes the project's TdbManager is a TdbManager, and it is used to build
            // systems and look up folders.
            TdbManager oTdbManager = (TdbManager) oProject.TdbManager;



            // Components linked directly to this file through tdb_component_file_map.
            // document_count adds each component's own file links to those of its standard
            // component.
            var cQuery = " SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, " +
                         "m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, " +
                         "can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, " + 
                         "std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, " + 
                         "std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, " +
                         "file_count.file_count AS document_count " + 
                         " FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) " +
                         " LEFT JOIN room r ON (r.id=c.room_id) LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) " +
                         " LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer " +
                         " LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id)" +
                         ", tdb_component_classification cl " +
                         ", tdb_component_file_map file " + 
                         " WHERE (cl.classification=c.classification) " +
                         " AND file.component_id = c.id AND c.project_id = ? AND file.fileid = ? " +
                         " ORDER BY component_number";
            oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { oProject.Number, nID }), false);
            if (oQuery.Success)
            {            
                while (!oQuery.EOF)
                {
                    // Each row becomes a component loaded from the current query row. A failed
                    // load shows an error and stops the loop, keeping the components already
                    // added.
                    oComponent = new TdbComponent( (Int32) oQuery.FieldGetByName("id") , oProject);
                    if (!oComponent.Load(oQuery))
                    {
                        new ErrorBox(__Usual._NIL, "ERROR: Unable to load component.").Show();
                        break;
                    }
                    AAdd(aDbItems, oComponent);
                    oQuery.Skip(1);
                }
            }
            // Closed on both paths. A failed query simply adds no components and does not stop the
            // remaining queries.
            oQuery.Close();

            
            // System
            cQuery = "SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, " +
                    "can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, " +
                    "sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, " +
                    "file_count.file_count AS document_count " + 
                    " FROM tdb_system t JOIN tdb_system_classification cl ON (t.classification_id=cl.id) " +
                    " LEFT JOIN room r ON (r.id=t.room_id) LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) LEFT JOIN supplier sup ON sup.supplier_id=t.supplier LEFT JOIN supplier m ON m.supplier_id=t.manufacturer " +
                    " LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) " +
                    ", tdb_system_file_map file " +
                    " WHERE t.project_id=?" +
                    " AND file.system_id = t.id AND file.fileid = ? " + 
                    " ORDER BY system_number ";
            // Systems are built by TdbManager.CreateSystem from the current row, and an empty
            // result ends the loop the same way a failed component load does.
            oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { oProject.Number, nID }), false);
            if( oQuery.Success)
            {
                while( !oQuery.EOF)
                { 
                    oSystem = oTdbManager.CreateSystem(oQuery);
                    if( Empty(oSystem))
                        break;
                    AAdd( aDbItems , oSystem);
                    oQuery.Skip(1);
                }
            }
            oQuery.Close();

            // Standardcomponents
            cQuery = " SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, " +
                         "m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, " +
                         "can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text, " +
                         "std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, " +
                         "std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, " +
                          "file_count.file_count AS document_count " +
                          " FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) " +
                          " LEFT JOIN room r ON (r.id=c.room_id) LEFT JOIN supplier sup ON sup.supplier_id=c.supplier LEFT JOIN supplier m ON m.supplier_id=c.manufacturer LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) " +
                          " LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer " +
                          " LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count FROM (SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1) AS unique_files FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id)" +
                          ", tdb_component_classification cl " +
                          ", tdb_standard_component_file_map file " +
                          " WHERE (cl.classification=c.classification) " +
                          " AND file.component_id = c.standard_component_id AND c.project_id = ? AND file.fileid = ? " +
                          " ORDER BY component_number";
            oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { oProject.Number, nID }), false);
            if (oQuery.Success)
            {
                while (!oQuery.EOF)
                {
                    oComponent = new TdbComponent((Int32)oQuery.FieldGetByName("id"), oProject);
                    if (!oComponent.Load(oQuery))
                    {
                        new ErrorBox(__Usual._NIL, "ERROR: Unable to load component.").Show();
                        break;
                    }
                    // These links come from the standard component rather than from the component,
                    // so the component is marked as not editable through this file.
                    oComponent.Editable = false;
                    AAdd(aDbItems, oComponent);
                    oQuery.Skip(1);
                }
            }
            oQuery.Close();
            // Sort ascending
            ASort(aDbItems, __Usual._NIL, __Usual._NIL, MCompile("{|x, y| x:Number < y:Number}"));
            aTdbItems = aDbItems;


            // A fresh array is used for the folders so that the list just stored in aTdbItems is
            // not changed.
            aDbItems = new __Array(new __Usual[] { });

            // Folders
            cQuery = "SELECT * FROM tdb_file_folder folder WHERE folder.project_id = ? AND EXISTS (SELECT * FROM tdb_folder_file_map map WHERE map.folder_id = folder.folder_id AND map.fileid = ?) ORDER BY parent_folder, name";
            oQuery = new SQLQuery(cQuery , new __Array(new __Usual[] { oProject.Number , nID }), false );
            if( !oQuery.Success)
            {
                oQuery.Close();
                // When the folder query fails, aFolders keeps its previous value while aTdbItems
                // has already been replaced.
                return;
            }  
            while( !oQuery.EOF )
            { 
                // Folders are taken from TdbManager by id rather than built from the row, so the
                // objects come from the manager.
                AAdd(aDbItems,  oTdbManager.GetFolder( FromDBToDword( oQuery.FieldGetByName( "folder_id" ))));
                oQuery.Skip(1);
            }
            oQuery.Close();
            aFolders = aDbItems;
        }

        /// <summary> Assert that the file still exists and is not deleted. ALERT IF NOT!!! </summary>
        public virtual bool AssertFileExists()
        {
            // Only the row's presence is checked, and nothing in the record is updated.
            var oQuery = new SQLQuery( @"SELECT fileid FROM tdb_file WHERE fileid=?" , new __Array(new __Usual[] { nID }), false);
            if( !oQuery.Success)
            {
                oQuery.Close();
                // A failed query returns false without a message, unlike the missing-row case
                // below.
                return false;
            }
            if( oQuery.RowCount == 0)
            {
                oQuery.Close();
                // Zero rows means the row was deleted elsewhere. The user is told, and callers
                // such as Delete and Save stop.
                Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_DATA_DELETED"), null);
                return false;
            }
            oQuery.Close();
            return true;
        }

        /// <summary> Saves changes overloaded on fileinfo </summary>
        public override bool Save()
        {

            DBItem          oDbItem;
            TdbFolder       oFolder;

            // An empty folder set removes the file itself rather than leaving it in no folder, so
            // this check comes before the read-only and no-change checks below. The result is true
            // when the delete succeeded.
            if (lFolderHasChanged && ALen(aFoldersIn) == 0)
            {
                base.Delete();
                return !lDeletedFailed;
            }

            // A refused delete, set by Delete when the record was read-only, missing or not
            // confirmed, makes Save report failure before any other check.
            if (lDeletedFailed)
                return false;

            // && binds tighter than ||, so this returns true without writing when nothing is
            // flagged and the record is not new, and also whenever the record is read-only,
            // whatever its flags.
            if ((!lHasChanged && !lItemsHasChanged && !lFolderHasChanged && !lDeleted) && !lNew || lReadOnly)
                return true;

            if (!AssertFileExists())
                return false;

            UInt32 i, j;
       

            SQLQuery oQuery;
            FileRecord oFile;


            // Start transaction
            var oTransaction = oProject.SqlExecuter.BeginTransaction();

            // Update tda_file row
            if (lHasChanged)
            {
                // The six values are bound in order to the placeholders, with the file id last for
                // the WHERE clause.
                oQuery = new SQLQuery("UPDATE tdb_file SET project_id=?, contract_no=?, document_name=?, document_type=?, description=? WHERE fileid=?",
                                      new __Array(new __Usual[] { oProject.Number , cContractNo, cName, cDocType, cDescription, nID }),
                                      new __Array(new __Usual[] { true, true, false, false, false, false }) );
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    Library_XSharp.Functions.DebugOutput("ERROR: Save failed");
                    // Any failure rolls back the whole transaction, so no partial folder or item
                    // links remain from this Save.
                    oTransaction.Rollback();
                    return false;
                }
                oQuery.Close();

            }
            else
            {
                if (lDeletedFailed)
                {
                    Library_XSharp.Functions.DebugOutput("ERROR: Save (delete) failed");
                    oTransaction.Rollback();
                    return false;
                }
            }

            // folders
            if (lFolderHasChanged)
            {
                /* Insert new file linkages */
                j = ALen(aFoldersIn);
                // Reaching this point with an empty pending list is treated as an error. The empty
                // case is normally handled at the top of Save.
                if (j == 0)
                {
                    Library_XSharp.Functions.DebugOutput("ERROR: Uploading file with no folders! Abort");
                    oTransaction.Rollback();
                    return false;
                }
                // Map rows are inserted for folders in the pending list but not the loaded one.
                // For example, loaded folders {3, 5} and pending folders {5, 8} insert 8 here and
                // delete 3 below.
                for (i = 1; i <= j; i++)
                {
                    oFolder = (TdbFolder)__Usual.ToObject(aFoldersIn[(int)i - 1]);

                    if (ScanById(aFolders, oFolder.ID) == 0)
                    {
                        // The map row copies document_name from the tdb_file row with the same id,
                        // which the UPDATE above has already written when the row changed.
                        oQuery = new SQLQuery("INSERT INTO tdb_folder_file_map (fileid, document_name, folder_id) VALUES (?,(select document_name from tdb_file where fileid=?),?)" , new __Array(new __Usual[] { nID, nID , oFolder.ID }), false );
                        if (!oQuery.Success)
                        {
                            oQuery.Close();
                            Library_XSharp.Functions.DebugOutput("ERROR: Rollback success: ");
                            oTransaction.Rollback();
                            return false;
                        }
                        oQuery.Close();
                    }
                }

                /* Delete discarded file linkages */
                j = ALen(aFolders);
                // This is the reverse pass: any loaded folder missing from the pending list has
                // its map row removed.
                for (i = 1; i <= j; i++)
                {
                    oFolder = (TdbFolder)__Usual.ToObject(aFolders[(int)i - 1]);
                    if (ScanById(aFoldersIn, oFolder.ID) == 0)
                    {
                        oQuery = new SQLQuery("DELETE FROM tdb_folder_file_map WHERE folder_id=? and fileid=?" , new __Array(new __Usual[] { oFolder.ID , nID }), false );
                        if (!oQuery.Success)
                        {
                            oQuery.Close();
                            Library_XSharp.Functions.DebugOutput("ERROR: Rollback success");
                            oTransaction.Rollback();
                            return false;
                        }
                        oQuery.Close();
                    }
                }
            }

            //TDA Items
            if (lItemsHasChanged)
            {
                /* Insert new item linkages */
                j = ALen(aTdbItemsIn);
                // The same difference rules apply to items, but each item asks for a file record
                // via NewFile and uses it to insert or delete its own map row for nID.
                for (i = 1; i <= j; i++)
                {
                    oDbItem = (DBItem)__Usual.ToObject(aTdbItemsIn[(int)i - 1]);

                    if (ScanById(aTdbItems, oDbItem.ID) == 0)
                    {
                        oFile = oDbItem.NewFile();
                        // If NewFile returns an empty value, that item is skipped silently rather
                        // than failing the Save.
                        if( !Empty(oFile))
                        { 
                            // A failed insert rolls back the transaction, which also undoes the
                            // folder changes made above.
                            if (!oFile._InsertInFileMap(nID))
                            {
                                oTransaction.Rollback();
                                return false;
                            }
                        }
                    }
                }

                /* Delete discarded item linkages */
                j = ALen(aTdbItems);
                for (i = 1; i <= j; i++)
                {
                    oDbItem = (DBItem)__Usual.ToObject(aTdbItems[(int)i - 1]);
                    // Items that were linked but are absent from the pending list are unlinked
                    // through the item's own file record.
                    if (ScanById(aTdbItemsIn, oDbItem.ID) == 0)
                    {
                        oFile = oDbItem.NewFile();
                        if (!Empty(oFile))
                        {
                            if (!oFile._DeleteFromFileMap(nID))
                            {
                                oTransaction.Rollback();
                                return false;
                            }
                        }
                    }
                }
            }

            //End transaction
            lHasChanged = false;
            if (lFolderHasChanged)
            {
                lFolderHasChanged = false;
                aFolders = aFoldersIn;
                aFoldersIn = null;
            }
            if (lItemsHasChanged)
            {
                aTdbItems = aTdbItemsIn;
                aTdbItemsIn = null;
            }
            lItemsHasChanged = false;
            // Nothing written above is kept unless this commit runs, because every earlier exit
            // rolls back first.
            oTransaction.Commit();
            return true;
        }

        public override bool UploadFile(string cFilename)
        { 
            // Load(null) rereads the row, including contract text and edit rights, and runs only
            // if Save returned true.
            if(_UploadFile( cFilename , true))
                return Save() && Load(null);
            return false;
        }

        /// <summary> Returns the 1-based position of the first element whose Id equals the given id, or 0 if none </summary>
        private static uint ScanById(__Array aItems, __Usual nId)
        {
            if (aItems == null)
                return 0;
            uint j = ALen(aItems);
            for (uint i = 1; i <= j; i++)
            {
                // Each element's Id is read late-bound with IVarGet, so any object with an Id
                // works. A null list counts as containing nothing, which returns 0.
                if (IVarGet(__Usual.ToObject(aItems[(int)i - 1]), "Id") == nId)
                    return i;
            }
            return 0;
        }
    }
}
