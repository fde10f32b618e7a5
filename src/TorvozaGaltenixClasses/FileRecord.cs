/*
 * Represents one document kept on a file service, with its metadata in a file table and a link row
 * in a map table tying it to an item. A subclass calls SetTables, and the FileServiceManager
 * property must be set before any transfer. UploadFile sends the file, which sets the ID, then
 * writes the map row and reloads. ReplaceFile erases the cached copy, sends the new content,
 * raises the revision and reloads. OpenFile, SaveAS and SaveToFolder download to a temp file named
 * from the ID, revision and name, and reuse it while it exists. Delete removes the file from the
 * server, then the map row, then the table row, and Save reports a failed Delete through
 * lDeletedFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoza.Galtenix;
using XSharp;
using XSharp.RT;
using VO;
using Infrastructure;

namespace Torvoza.Galtenix.Classes
{
    using Sst=System.Runtime.InteropServices;
	using Dn=System.IO;
    using Win=VOWin32APILibrary;
    using Gui=VOGUIClasses;


    public class FileRecord : DBRecord
    {
        /// <summary>
        /// The document nId (0: a new one) of oItem. The subclass names the file table, the map table and
        /// the map table's columns with the item's values that link the document to the item.
        /// </summary>
        public FileRecord(__Usual nId, __Usual oItem, __Usual oProject)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), (Project)__Usual.ToObject(oProject))
        {
        	// The two map arrays start empty, so until SetTables fills them the map SQL builders
        	// produce only the fileid condition and parameter.
        	this.oItem = (DBItem)__Usual.ToObject(oItem);
        	this.aFilesMapItemAttribs = new __Array();
        	this.aFilesMapIds = new __Array();
        }

        /// <summary>Links the document to oItem through cFilesMapTable (fileid and the column cItemAttrib = the item's id).</summary>
        protected void SetTables(string cFileTable, string cFilesMapTable, string cItemAttrib)
        {
        	this.cFileTable = cFileTable;
        	this.cFilesMapTable = cFilesMapTable;
        	// The attribute name and the id share index 0. The map SQL lists attribute columns in
        	// array order and binds aFilesMapIds in the same order after fileid.
        	this.aFilesMapItemAttribs = new __Array(new __Usual[] { cItemAttrib });
        	// The item's ID is read when SetTables is called, not later, and a null item binds 0.
        	// SetTables must therefore run after the item has its ID.
        	this.aFilesMapIds = new __Array(new __Usual[] { oItem == null ? 0 : oItem.ID });
        }

	    protected string cDocType=null;           // string
	    protected string cUploaded=null;          // string
	    protected string cUploadedBy=null;        // string
	    protected string cDescription=null;       // string
	    protected string cUpdated=null;           // string 
	    protected string cUpdatedBy=null;         // string
	    /// <summary>
	    /// Byte counts from the size and compressed_size columns, set only by Load.
	    /// </summary>
	    protected long nSize=0;
	    protected long nCompressedSize=0;
	    protected int nRevision=0;                // long
	    /// <summary>
	    /// Set by Delete and read by Save, which returns false while it is true. A failed delete
	    /// therefore surfaces at the next Save, even if the metadata update succeeds.
	    /// </summary>
	    protected bool lDeletedFailed=false;      // logic
	    /// <summary>
	    /// Reflects only whether OpenFile could download the file. A failed launch of the
	    /// associated program leaves it false.
	    /// </summary>
	    protected bool lFileOperationFailed=false;// logic
	    protected bool lReadOnly=false;           // logic
	    protected FileServiceManager oFileServiceManager=null;// object 
	    protected DBItem oItem=null;              // object 
	    protected string cFileTable=null;         // string
	    protected string cFilesMapTable=null;     // string
	    protected __Array aFilesMapItemAttribs=null;// array[0]
	    protected __Array aFilesMapIds=null;      // array[0]
	    protected int nOverlayIconIndex=2;        // long

        // Properties
        public virtual string ActualAndCompressedSizeText
        {
            get
            {
                // A compressed size of 0 shows the plain size text alone. Otherwise the compressed
                // text follows in parentheses, as "size (compressed)".
                if (this.nCompressedSize == 0L)
                {
                    return this.SizeAsText;
                }

                return this.SizeAsText + " (" + this.CompressedSizeAsText + ")";
            }
        }

        public virtual long CompressedSize
        {
            get
            {
                return this.nCompressedSize;
            }
        }

        public virtual string CompressedSizeAsText
        {
            get
            {
                return FileSystemHelper.FormatByteSize(this.nCompressedSize);
            }
        }

        public virtual string Description
        {
            get
            {
                return this.cDescription;
            }
            set
            {
                string cNewDescription = value;
                // Assigning a value that StrEquals reports as equal leaves lHasChanged untouched,
                // so Save sends no UPDATE for it.
                if (Library_XSharp.Functions.StrEquals(cNewDescription,this.cDescription))
                {
                    return;
                }

                this.lHasChanged = true;
                this.cDescription = cNewDescription;
            }
        }

        public virtual string DocType
        {
            get
            {
                return this.cDocType;
            }
        }

        public virtual bool FileOperationFailed
        {
            get
            {
                return this.lFileOperationFailed;
            }
        }

        public virtual FileServiceManager FileServiceManager
        {
            set
            {
                this.oFileServiceManager = value;
            }
        }

        public virtual string FileTable
        {
            get
            {
                return this.cFileTable;
            }
        }

        public virtual Icon LargeIcon
        {
            get
            {
                // The icon is looked up by an extension pattern built from DocType: a type "pdf"
                // asks for the icon associated with "*.pdf". The small icon below passes false
                // instead of true.
                return Library_XSharp.Functions.GetAssociatedIcon("*." + this.DocType, true);
            }
        }

        public virtual string NameNoExtenstion
        {
            get
            {
                string cName=this.cName;
                // RAt gives the 1-based position of the last dot, or 0 if there is none. For
                // "report.pdf", i is 7 and SubStr(1, 6) yields "report". For ".profile", i is 1
                // and the result is empty. For "readme", i is 0 and the whole name is returned.
                int i=(int)XSharp.Core.Functions.RAt(".",cName);
                if (i == 1)
                {
                    return "";
                }

                if (i > 1)
                {
                    return XSharp.RT.Functions.SubStr(this.Name, 1, i - 1); 
                }
                else
                {
                    return this.Name;
                }
            }
            set
            {
                string cFileName=value;
                // A name containing any of \ / : * ? " < > | is ignored silently: the setter
                // returns and Name keeps its old value.
                if (XSharp.Core.Functions.Instr("\\",cFileName) || XSharp.Core.Functions.Instr("/",cFileName) || XSharp.Core.Functions.Instr(":",cFileName) || XSharp.Core.Functions.Instr("*",cFileName) || XSharp.Core.Functions.Instr("?",cFileName) || XSharp.Core.Functions.Instr("\"",cFileName) || XSharp.Core.Functions.Instr("<",cFileName) || XSharp.Core.Functions.Instr(">",cFileName) || XSharp.Core.Functions.Instr("|",cFileName))
                {
                    return;
                }

                if ((this.cDocType == null ? 0 : this.cDocType.Length) > 0)
                {
                    // The stored document type is added back as the extension. Setting "invoice"
                    // while DocType is "pdf" assigns "invoice.pdf", and an empty or null DocType
                    // leaves the name bare.
                    cFileName = cFileName + "." + this.cDocType;
                }

                this.Name = cFileName;
            }
        }

        public virtual int OverlayIconIndex
        {
            get
            {
                return this.nOverlayIconIndex;
            }
            set
            {
                this.nOverlayIconIndex = value;
            }
        }

        public virtual bool ReadOnly
        {
            get
            {
                return this.lReadOnly;
            }
            set
            {
                this.lReadOnly = value;
            }
        }

        public virtual int revision
        {
            get
            {
                return this.nRevision;
            }
        }

        public virtual string RevisionText
        {
            get
            {
                return Convert.ToString(this.nRevision);
            }
        }

        public virtual long Size
        {
            get
            {
                return this.nSize;
            }
        }

        public virtual string SizeAsText
        {
            get
            {
                return FileSystemHelper.FormatByteSize(this.nSize);
            }
        }

        public virtual Icon SmallIcon
        {
            get
            {
                return Library_XSharp.Functions.GetAssociatedIcon("*." + this.DocType, false);
            }
        }

        public virtual string TypeName
        {
            get
            {
                return Library_XSharp.Functions.GetFileType(this.cName);
            }
        }

        public virtual string Updated
        {
            get
            {
                return this.cUpdated;
            }
        }

        public virtual string UpdatedBy
        {
            get
            {
                return this.cUpdatedBy;
            }
        }

        public virtual string Uploaded
        {
            get
            {
                return this.cUploaded;
            }
        }

        public virtual string UploadedBy
        {
            get
            {
                return this.cUploadedBy;
            }
        }

        public virtual string UploadedLong
        {
            get
            {
                return this.Uploaded + " " + this.UploadedBy;
            }
        }

        // Methods
        public virtual bool _DeleteFromFileMap(int nFileId)
        {
            bool l;
            uint i=0u;
            uint nFileMapItemCount=0u;
            string cSQL="";
            // One AND clause is added per map attribute. With SetTables("docs", "docs_map",
            // "article_id"), item 42 and file 7, this builds "DELETE FROM docs_map WHERE fileid=?
            // AND article_id=?".
            cSQL = "DELETE FROM " + this.cFilesMapTable + " WHERE fileid=?";
            for (nFileMapItemCount=XSharp.RT.Functions.ALen(this.aFilesMapItemAttribs),i=1u;i <= nFileMapItemCount;i++)
            {
                cSQL = cSQL + " AND " + XSharp.RT.Functions.AsString(this.aFilesMapItemAttribs[(int)i - 1]) + "=?";
            }

            // ArrayMerge is given nFileId first and then aFilesMapIds, which matches the
            // placeholder order, so the example binds (7, 42). The query is closed whatever the
            // outcome.
            SQLQuery oQuery=new SQLQuery(cSQL,Library_XSharp.Functions.ArrayMerge(new __Array(new __Usual[] { nFileId }),this.aFilesMapIds),false);
            l = oQuery.Success;
            oQuery.Close();
            return l;
        }

        public virtual bool _DeleteFromTable(int nFileId)
        {
            bool l;
            // Removes the document's metadata row from the file table. Delete calls it last, after
            // the map row is gone.
            string cSQL="DELETE FROM " + this.cFileTable + " WHERE fileid=?";
            SQLQuery oQuery=new SQLQuery(cSQL,new __Array(new __Usual[] { nFileId }),false);
            l = oQuery.Success;
            oQuery.Close();
            return l;
        }

        public virtual bool BumpRevisionNumber(int nFileId)
        {
            bool l;
            
            // The new revision is computed inside one UPDATE by reading the current value in a
            // subquery, so a stored revision of 3 becomes 4. The same id fills both placeholders,
            // which is why it is bound twice.
            string sql = "UPDATE " + this.cFileTable + $" SET revision = ((SELECT revision FROM {cFileTable} WHERE fileid = ?) + 1) WHERE fileid = ?";
            SQLQuery query = new SQLQuery(sql, new __Array(new __Usual[] { nFileId, nFileId }), false);
            l = query.Success;
            query.Close();
            return l;
        }

        public virtual string _DownloadFile(bool lForce)
        {
            string cTmpFileName="";
            FileRecordProgressDialog oProgressDialog;

            // Because the temp name includes the revision, a replaced document gets a new cache
            // name. An older copy is never mistaken for the current one.
            cTmpFileName = this._GetTmpFileName(new __Usual[0]);
            // Without lForce, an existing cached copy is returned at once, with no dialog and no
            // network call.
            if (!lForce && new FileSpec(cTmpFileName).Find())
                return cTmpFileName;

            // The dialog is shown and the GUI processes pending events before the download call,
            // which does not return until the transfer ends.
            oProgressDialog = new FileRecordProgressDialog(new __Usual[] { __Usual._NIL, (__Usual)350, (__Usual)100 });
            oProgressDialog.AppendProgress(Library_XSharp.Functions.StringMergeArray(Languages.Language.GetLang("LANG_DOWNLOADING_FILE"), new __Array(new __Usual[] { (__Usual)this.cName, (__Usual)this.SizeAsText })));
            oProgressDialog.Show(new __Usual[] { (__Usual)3 });
            Gui.Functions.ApplicationExec(new __Usual[1] { (__Usual)1 });
            // Handing the dialog to the service manager lets its progress callbacks move the bar
            // during the download.
            this.oFileServiceManager.ProgressDialog = oProgressDialog;
            // The dialog is closed on both paths. An empty string signals failure, and callers
            // test the result with Empty.
            if (!oFileServiceManager.DownloadFile(cTmpFileName, this))
            {
                oProgressDialog.EndDialog(new __Usual[1] { (XSharp.__Usual)0 });
                return "";
            }

            oProgressDialog.EndDialog(new __Usual[1] { (XSharp.__Usual)0 });
            return cTmpFileName;
        }

        public virtual string _GetTmpFileName(params __Usual[] a)
        {
            string cTmpFileName="";
            // Built as ID_revision_name, then passed through GetValidFileName. ID 12, revision 3
            // and name "report.pdf" give "12_3_report.pdf" before sanitising, placed in the temp
            // path.
            cTmpFileName = FileSystemHelper.GetValidFileName(Convert.ToString(this.ID) + "_" + Convert.ToString(this.nRevision) + "_" + Convert.ToString(this.cName));
            return Dn.Path.Combine(FileSystemHelper.GetTempPath(), cTmpFileName);
        }

        public virtual bool _InsertInFileMap(int nFileId)
        {
            bool lRet;
            uint i=0u;
            uint nFileMapItemCount=0u;
            string cSQL="",cParams = "";
            // The column list and the placeholder list grow together, one entry per map attribute.
            // With the example tables this yields "INSERT INTO docs_map(fileid, article_id) VALUES
            // (?, ?)".
            cSQL = "INSERT INTO " + this.cFilesMapTable + "(fileid";
            cParams = "?";
            for (nFileMapItemCount=XSharp.RT.Functions.ALen(this.aFilesMapItemAttribs),i=1u;i <= nFileMapItemCount;i++)
            {
                cSQL = cSQL + ", " + XSharp.RT.Functions.AsString(this.aFilesMapItemAttribs[(int)i - 1]);
                cParams = cParams + ", ?"; 
            }

            cSQL = cSQL + ") VALUES (" + cParams + ")";
            // The parameters are bound as fileid first, then the item ids, matching the column
            // order, so the example binds (7, 42).
            SQLQuery oQuery=new SQLQuery(cSQL,Library_XSharp.Functions.ArrayMerge(new __Array(new __Usual[] { nFileId }),this.aFilesMapIds),false);
            lRet = oQuery.Success;
            oQuery.Close();
            return lRet;
        }

        protected virtual bool _UploadFile(string cFilename, bool lProgress)
        {
            FileRecordProgressDialog oProgressDialog;

            // An empty source path is refused before anything else happens, so no dialog or
            // service call is made.
            if (XSharp.RT.Functions.Empty(cFilename))
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)"ERROR: empty file name" });
                return false;
            }

            if (XSharp.RT.Functions.Empty(this.cName))
            {
                // A record with no name yet takes the file name part of the source path.
                // "C:\\tmp\\a.txt" gives "a.txt".
                this.cName = Dn.Path.GetFileName(cFilename);
            }

            // Any executable type is refused with a message box before any transfer starts.
            if (Library_XSharp.Functions.GetFileExecutableType(cFilename) > 0u)
            {
                new InfoBox(new __Usual[] { __Usual._NIL, (__Usual)Languages.Language.GetLang("LANG_BAD_FILETYPE"), (__Usual)Languages.Language.GetLang("LANG_FILETYPE_NOT_ALLOWED") }).Show(new __Usual[0]);
                return false;
            }

            oProgressDialog = null;
            if (lProgress)
            {
                oProgressDialog = new FileRecordProgressDialog(new __Usual[] { __Usual._NIL, (__Usual)350, (__Usual)130 });
                oProgressDialog.AppendProgress(Library_XSharp.Functions.StringMerge(Languages.Language.GetLang("LANG_UPLOADING_FILE"), (__Usual)cFilename));
                oProgressDialog.Show(new __Usual[1] { (__Usual)3 });
                Gui.Functions.ApplicationExec(new __Usual[1] { (__Usual)1 });
                this.oFileServiceManager.ProgressDialog = oProgressDialog;
            }

            // The manager sets the ID through SetFileRecordID only when the service returns a
            // positive id, and returns the record's ID either way. A new record whose upload fails
            // keeps 0, so this method returns false.
            this.nID = oFileServiceManager.UploadFile(cFilename, this);
            if (lProgress)
            {
                oProgressDialog.EndDialog(new __Usual[1] { (XSharp.__Usual)0 });
            }

            return this.nID > 0;
        }

        protected virtual bool _ReplaceFile(string cFilename, bool lProgress)
        {
            FileRecordProgressDialog oProgressDialog;
            if (XSharp.RT.Functions.Empty(cFilename))
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)"ERROR: empty file name" });
                return false;
            }

            // Replacing a record that already has a name keeps that name, so the stored document
            // keeps its name and extension even if the new source file differs.
            if (XSharp.RT.Functions.Empty(this.cName))
            {
                this.cName = Dn.Path.GetFileName(cFilename);
            }

            if (Library_XSharp.Functions.GetFileExecutableType(cFilename) > 0u)
            {
                new InfoBox(new __Usual[] { __Usual._NIL, (__Usual)Languages.Language.GetLang("LANG_BAD_FILETYPE"), (__Usual)Languages.Language.GetLang("LANG_FILETYPE_NOT_ALLOWED") }).Show(new __Usual[0]);
                return false;
            }

            oProgressDialog = null;
            if (lProgress)
            {
                oProgressDialog = new FileRecordProgressDialog(new __Usual[] { __Usual._NIL, (__Usual)350, (__Usual)130 });
                oProgressDialog.AppendProgress(Library_XSharp.Functions.StringMerge(Languages.Language.GetLang("LANG_UPLOADING_FILE"), (__Usual)cFilename));
                oProgressDialog.Show(new __Usual[1] { (__Usual)3 });
                Gui.Functions.ApplicationExec(new __Usual[1] { (__Usual)1 });
                this.oFileServiceManager.ProgressDialog = oProgressDialog;
            }

            // The revision is bumped only when the service returns a positive id. The result of
            // the bump becomes the result of the replace.
            this.nID = oFileServiceManager.ReplaceFile(cFilename, this);

            if (lProgress)
            {
                oProgressDialog.EndDialog(new __Usual[1] { (XSharp.__Usual)0 });
            }

            return this.nID <= 0 ? false : this.BumpRevisionNumber(this.nID);
        }

        public override void Delete()
        {
            // A record with no ID (0) or a read-only record is not deleted, and the refusal is
            // recorded as a failed delete for Save to report.
            if (XSharp.RT.Functions.Empty((__Usual)this.nID) || this.lReadOnly)
            {
                this.lDeletedFailed = true;
                return;
            }

            // The server copy goes first, then the map row, then the table row. The method stops
            // at the first failure and leaves the later steps undone.
            if (!oFileServiceManager.DeleteFile(this))
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (XSharp.__Usual)("ERROR Failed deleting file from server: " + Convert.ToString(this.ID)) });
                this.lDeletedFailed = true;
                return;
            }

            // A record listed without its map table (a TDB document under a grouping node) has no link row to drop here.
            if (!XSharp.RT.Functions.Empty((__Usual)this.cFilesMapTable) && !this._DeleteFromFileMap(this.ID))
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (XSharp.__Usual)("ERROR Failed deleting file from filemap: " + Convert.ToString(this.ID)) });
                this.lDeletedFailed = true;
                return;
            }

            if (!this._DeleteFromTable(this.ID))
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (XSharp.__Usual)("ERROR Failed deleting file from filemap: " + Convert.ToString(this.ID)) });
                this.lDeletedFailed = true;
                return;
            }

            // Cleared only after all steps succeed, so Save stops reporting an earlier failure
            // once a later Delete works.
            this.lDeletedFailed = false;
        }

        public override bool Load(SQLQuery oQuery)
        {
            bool lCloseQuery=false;
            // With no query given, Load fetches the record's own row joined to users on
            // uploaded_by and closes that query itself. A query passed in by the caller is read at
            // its current row and left open.
            if (XSharp.RT.Functions.Empty((__Usual)oQuery))
            {
                lCloseQuery = true;
                string query = $"SELECT * FROM {cFileTable} LEFT JOIN users u on (uploaded_by=u.username) WHERE fileid =?";
                oQuery = new SQLQuery(query, new __Array(new __Usual[] { (__Usual)this.nID }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)"ERROR during reload" });
                    return false;
                }
            }

            cName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("document_name"));
            cDocType = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("document_type"));
            cUploaded = Library_XSharp.Functions.FormatDateTimeString(oQuery.FieldGetDateTimeByName("uploaded"));
            // The uploader text takes the form "First Last (login)" from the joined user columns
            // and the raw uploaded_by value.
            cUploadedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("first_name")) + " " +
                Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("last_name")) + " (" +
                Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("uploaded_by")) + ")";
            nSize = Library_XSharp.Functions.FromDBToDword(oQuery.FieldGetByName("size"));
            cDescription = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("description"));

            nCompressedSize = Library_XSharp.Functions.FromDBToDword(oQuery.FieldGetByName("compressed_size"));
            nRevision = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("revision"));
            // Loading resets the change flag, so values just read are not written back by the next
            // Save.
            lHasChanged = false;

            if (lCloseQuery)
            {
                oQuery.Close();
            }

            return true;
        }

        public unsafe virtual bool OpenFile()
        {
            List<IntPtr> pszToRelease=new List<IntPtr>();
            try
            {
                string cTmpFileName="";
                // Passing false reuses any cached copy, so reopening a document does not download
                // it again.
                cTmpFileName = this._DownloadFile(false);
                if (XSharp.RT.Functions.Empty(cTmpFileName))
                {
                    this.lFileOperationFailed = true;
                    return false;
                }

                this.lFileOperationFailed = false;
                // The ANSI copies are freed in the finally block, which also runs on every early
                // return.
                IntPtr pszFileName = Sst.Marshal.StringToHGlobalAnsi(cTmpFileName);
                pszToRelease.Add(pszFileName);
                IntPtr pszOperation = Sst.Marshal.StringToHGlobalAnsi("open");
                pszToRelease.Add(pszOperation);
                // Attribute value 1 is the Win32 read-only flag. It marks the cached copy
                // read-only before handing it to the shell.
                Win.Functions.SetFileAttributes(new __Psz(pszFileName),1u);
                // ShellExecute reports success with a value above 32, so 32 or less means no
                // program could be started for the file. The last argument 5 asks for a normally
                // shown window.
                if ((nuint)(nint)Win.Functions.ShellExecute((void*)System.IntPtr.Zero,new __Psz(pszOperation),new __Psz(pszFileName), 0, 0, 5) <= 32)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                foreach (IntPtr psz in pszToRelease)
                    Sst.Marshal.FreeHGlobal(psz);
            }
        }

        public virtual bool ReplaceFile(string cFilename)
        {
            bool lRet;
            // The single-argument form always shows the progress dialog.
            lRet = ReplaceFile(cFilename, true);
            return lRet;
        }

        public virtual bool ReplaceFile(string cFilename, bool lProgress)
        {
            List<IntPtr> pszToRelease=new List<IntPtr>();
            try
            {
                string cTmpFileName="";
                cTmpFileName = this._GetTmpFileName(new __Usual[0]);
                // If a cached version exists, erase it before replacing the version on the
                // server to ensure it is reloaded

                if (new FileSpec(cTmpFileName).Find())
                {
                    Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)"Erasing previous cached version" });
                    IntPtr pszFileName = Sst.Marshal.StringToHGlobalAnsi(cTmpFileName);
                    pszToRelease.Add(pszFileName);
                    // OpenFile may have marked the cached copy read-only, so its attributes are
                    // reset to normal (128) before FErase.
                    Win.Functions.SetFileAttributes(new __Psz(pszFileName),128u);
                    if (!XSharp.Core.Functions.FErase(cTmpFileName))
                    {
                        // A failed erase is only logged, and the replace still goes ahead.
                        Library_XSharp.Functions.DebugOutput(new __Usual[3] { (XSharp.__Usual)"Delete failed: ", (XSharp.__Usual)XSharp.Core.Functions.DosErrString(XSharp.Core.Functions.FError()), (XSharp.__Usual)cTmpFileName });
                    }

                }
                else
                {
                    Library_XSharp.Functions.DebugOutput(new __Usual[2] { (__Usual)"No cached version", (__Usual)cTmpFileName });
                }

                // If the replace fails, the cached copy has already been erased, so the next open
                // downloads the file again.
                if (!this._ReplaceFile(cFilename,lProgress))
                {
                    return false;
                }

                // Reloading picks up the new size, compressed size and revision that the service
                // stored.
                return this.Load(null);
            }
            finally
            {
                foreach (IntPtr psz in pszToRelease)
                    Sst.Marshal.FreeHGlobal(psz);
            }
        }

        public override bool Save()
        {
            // Only the document name, type and description are written, and only when a setter has
            // marked the record as changed.
            if (this.lHasChanged)
            {
                string query = $"UPDATE {cFileTable} SET document_name=?, document_type=?, description=? WHERE fileid=?";

                SQLQuery oQuery = new SQLQuery(query,new __Array(new __Usual[] { (__Usual)cName, (__Usual)cDocType, (__Usual)cDescription, (__Usual)nID }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                oQuery.Close();
                this.lHasChanged = false;
            }

            // This is checked even when the UPDATE succeeded, so a failed Delete makes Save return
            // false.
            if (this.lDeletedFailed)
            {
                return false;
            }

            return true;
        }

        public unsafe virtual bool SaveAS(string cNewFileName)
        {
            List<IntPtr> pszToRelease=new List<IntPtr>();
            try
            {
                string cTmpFileName="";
                if (XSharp.RT.Functions.Empty(cNewFileName))
                {
                    Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)"ERROR: empty filename" });
                    return false;
                }

                FileSpec oFile = null;
                try
                {
                    // The FileSpec constructor may throw for an unusable path. That case is shown
                    // to the user and the method returns false.
                    oFile = new FileSpec(cNewFileName);
                }
                catch (Exception)
                {
                    new InfoBox(new __Usual[] { __Usual._NIL, (__Usual)Languages.Language.GetLang("LANG_ERROR"), (__Usual)(Languages.Language.GetLang("LANG_UNABLE_TO_OPEN_FILE") + Library_XSharp.Functions.StringMerge(": '%1' ", (__Usual)cNewFileName) + Languages.Language.GetLang("LANG_DETAILS") + ": " + XSharp.Core.Functions.DosErrString(XSharp.Core.Functions.FError())) }).Show(new __Usual[0]);
                    return false;
                }

                if (oFile.Find())
                {
                    // When the target exists, the user is asked whether to overwrite it in a Type
                    // 4 InfoBox. A result equal to 3 ends the method without copying.
                    if (__Usual.__InexactEquals(new InfoBox(new __Usual[] { __Usual._NIL, (__Usual)Languages.Language.GetLang("LANG_FILE_EXISTS"), (__Usual)Library_XSharp.Functions.StringMerge(Languages.Language.GetLang("LANG_OVERWRITE_FILE"), (__Usual)cNewFileName) }) { Type = 4 }.Show(new __Usual[0]), (__Usual)3))
                    {
                        return false;
                    }

                    // Opening the existing target once with mode 1 and closing it at once checks
                    // that it can be written before any download starts.
                    IntPtr hFile = XSharp.Core.Functions.FOpen2(cNewFileName, 1u);
                    if (hFile == XSharp.Core.Functions.F_ERROR)
                    {
                        new InfoBox(new __Usual[] { __Usual._NIL, (__Usual)Languages.Language.GetLang("LANG_ERROR"), (__Usual)(Languages.Language.GetLang("LANG_UNABLE_TO_OPEN_FILE") + Library_XSharp.Functions.StringMerge(": '%1' ", (__Usual)cNewFileName) + Languages.Language.GetLang("LANG_DETAILS") + ": " + XSharp.Core.Functions.DosErrString(XSharp.Core.Functions.FError())) }).Show(new __Usual[0]);
                        return false;
                    }

                    XSharp.Core.Functions.FClose(hFile);
                }

                // The download goes to the shared cache, and the cached file is then copied to the
                // chosen path.
                cTmpFileName = this._DownloadFile(false);
                if (XSharp.RT.Functions.Empty(cTmpFileName))
                {
                    return false;
                }

                if (!XSharp.Core.Functions.FCopy(cTmpFileName, cNewFileName))
                {
                    Library_XSharp.Functions.DebugOutput(new __Usual[1] { (XSharp.__Usual)"ERROR copying file" });
                    return false;
                }

                IntPtr pszNewFileName = Sst.Marshal.StringToHGlobalAnsi(cNewFileName);
                pszToRelease.Add(pszNewFileName);
                // The copy's attributes are set to normal, so a read-only mark from the cached
                // copy is not kept on the saved file.
                Win.Functions.SetFileAttributes(new __Psz(pszNewFileName),128u);
                return true;
            }
            finally
            {
                foreach (IntPtr psz in pszToRelease)
                    Sst.Marshal.FreeHGlobal(psz);
            }
        }

        public virtual bool SaveToFolder(string cFolder)
        {
            if (XSharp.RT.Functions.Empty(cFolder))
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)"ERROR: empty folder" });
                return false;
            }
            // The folder and the stored name are joined with a backslash: folder "out" and name
            // "report.pdf" give "out\\report.pdf".
            return this.SaveAS(cFolder + "\\" + this.cName);
        }

        public virtual bool UploadFile(string cFilename)
        {
            bool lRet;
            lRet = UploadFile(cFilename, true);
            return lRet;
        }

        public virtual bool UploadFile(string cFilename, bool lProgress)
        {
            // The upload assigns the ID, the map row is then inserted with that ID, and only then
            // is the record reloaded. A failure after the upload returns false without removing
            // the uploaded file.
            if (!this._UploadFile(cFilename,lProgress))
            {
                return false;
            }

            if (!this._InsertInFileMap(this.ID))
            {
                return false;
            }

            return this.Load(null);
        }

        public virtual void SetFileRecordID(int nFileRecordId)
        {
            // FileServiceManager.UploadFile calls this to give the record the id that the service
            // returned.
            this.nID = nFileRecordId;
        }
    }
}
