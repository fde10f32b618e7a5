/*
 * Lists the files of the TDB folder or item held in oItem and overrides the base list window's
 * actions for them. New turns a file name, an array of names or nothing into one pass per file.
 * Each pass offers to overwrite a same-named file and opens TdbFilePropertiesDialog, linked to the
 * current folder or item. Properties reopens that dialog for an existing TdbFileRecord. DoOpen,
 * MenuDisableEnable and SaveAs handle folders in the list differently from files.
 */
using System.Linq;
using System.IO;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static Languages.Language;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;

class TdbFileRecordListWindow : FileRecordListWindow
{
    /// <summary>TdbFileRecordListWindow(oOwner, oProject): the files of the chosen TDB folder (name, description).</summary>
    public TdbFileRecordListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject)
    {
        // The three arrays run in parallel: field, heading and width for each column;
        // BuildListView needs them set first.
        this.ListViewColumFields = new __Array(new __Usual[] { "Name", "Description" });
        this.ListViewColumNames = new __Array(new __Usual[] { GetLang("LANG_NAME"), GetLang("LANG_DESCRIPTION") });
        this.ListViewColumWidth = new __Array(new __Usual[] { 30, 40 });
        BuildListView();
    }

    // Allow for multi upload here
    public virtual __Array _GetFiles(__Usual uFileName)
    {
        OpenDialog o;

        if (Empty(uFileName))
        {
            o = new OpenDialog(this, "");
            o.SetStyle(OFN_ALLOWMULTISELECT, true);
            o.SetStyle(OFN_SHOWHELP, false);
            o.SetStyle(OFN_ENABLESIZING, true);
            o.Show(3);

            uFileName = o.FileName;
        }

        if (Empty(uFileName))
        {
            return null;
        }
        else if (IsArray(uFileName))
        {
            return (__Array)uFileName;
        }
        else if (IsString(uFileName))
        {
            return new __Array(new __Usual[] { uFileName });
        }
        else
        {
            DebugOutput("ERROR: unknown type to upload", uFileName);
            return null;
        }
    }

    public override void DoOpen(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        if (IsInstanceOfUsual(oItem, "TdbFolder"))
        {
            // A folder in the list is not opened as a file; the owner is asked to select it
            // instead.
            Send(this.Owner, "SelectLevelItem", oItem);
        }
        else
        {
            base.DoOpen(oItem);
        }

        return;
    }

    public override void MenuDisableEnable(params __Usual[] args)
    {
        Menu oMenu;

        base.MenuDisableEnable();

        // The extra menu handling applies only when the current item is a TDB folder.
        if (Empty(oListView) || !IsInstanceOfUsual(oItem, "TdbFolder"))
        {
            return;
        }

        oMenu = (Menu)oListView.ContextMenu;

        if (Empty(oMenu) || Empty(oItem))
        {
            return;
        }

        // That menu entry is enabled only for a folder with no children in a list that is not
        // read-only.
        if (!((Torvoza.Galtenix.Classes.TdbFolder)oItem).HasChildren && !lReadOnly)
        {
            oMenu.EnableItem(1279);
        }
        else
        {
            oMenu.DisableItem(1279);
        }

        return;
    }

    public override void New(__Usual uFileName)
    {
        Torvoza.Galtenix.Classes.TdbFileRecord oFile;
        int i, l;
        __Array uFiles;
        TdbFilePropertiesDialog oTdbFilePropWindow;

        string cFileName = "";
        int nPos;

        Torvoza.Galtenix.Classes.TdbManager oTdbManager = (Torvoza.Galtenix.Classes.TdbManager)oProject.TdbManager;

        // New needs a current folder or item and a writable list.
        if (Empty(oItem) || lReadOnly)
        {
            return;
        }

        // Files can be added only to a leaf folder.
        if (IsInstanceOfUsual(oItem, "TdbFolder") && ((Torvoza.Galtenix.Classes.TdbFolder)oItem).HasChildren)
        {
            InformationBox(GetLang("LANG_SELECT_FOLDER"), GetLang("LANG_MIDAFEN_CHOOSE_A_LEAF_FOLDER"), this);

            return;
        }

        if (IsArray(uFileName))
        {
            uFiles = (__Array)uFileName;
        }
        else if (IsString(uFileName))
        {
            uFiles = new __Array(new __Usual[] { uFileName });
        }
        else if (Empty(uFileName))
        {
            // No name gives one pass with an empty name, so the record gets no upload path.
            uFiles = new __Array(new __Usual[] { "" });
        }
        else
        {
            DebugOutput("ERROR: Wrong file types ", uFileName);
            return;
        }

        l = (int)ALen(uFiles);
        for (i = 1; i <= l; i++)
        {
            cFileName = (string)uFiles[i - 1];

            nPos = 0;
            for (int j = 1; j <= (int)ALen(aItems); j++)
            {
                // Only the file name part is compared: a path ending in plan.pdf matches an
                // existing item named plan.pdf.
                if (StrEquals((string)IVarGet(__Usual.ToObject(aItems[j - 1]), "Name"), Path.GetFileName(cFileName)))
                {
                    nPos = j;
                    break;
                }
            }

            if (nPos > 0)
            {
                if (YesNoBox(GetLang("LANG_FILE_EXISTS"), StringMerge(GetLang("LANG_OVERWRITE_FILE"), Path.GetFileName(cFileName)), this))
                {
                    oFile = (Torvoza.Galtenix.Classes.TdbFileRecord)aItems[nPos - 1];

                    // A read-only existing file is skipped with a message, and the loop goes on to
                    // the next name.
                    if (oFile.ReadOnly)
                    {
                        InformationBox(GetLang("LANG_FILE_EXISTS"), GetLang("LANG_MIDAFEN_ERROR_DELETE_FILE_NO_RIGHTS"), oProject.ShellWindow);
                        continue;
                    }

                    oFile.ReplaceFile(cFileName);
                }
                else
                {
                    continue;
                }
            }
            else
            {
                // A file with no match gets a new record for the current item, with an ID of 0.
                oFile = new Torvoza.Galtenix.Classes.TdbFileRecord(0, oItem, oProject);
                oFile.FileServiceManager = oProject.FileServiceManager;
                if (!Empty(uFiles[i - 1]))
                {
                    oFile.UploadFilePath = (string)uFiles[i - 1];
                }
            }

            // The contract number comes from the current item when it exposes ContractNo,
            // otherwise from an empty string.
            if (IsAccess(oItem, "ContractNo"))
            {
                oFile.ContractNo = oTdbManager.GetContractNo((string)IVarGet(oItem, "ContractNo"));
            }
            else
            {
                oFile.ContractNo = oTdbManager.GetContractNo("");
            }

            oTdbFilePropWindow = new TdbFilePropertiesDialog(oProject.ShellWindow, oProject, oFile, false);
            // A folder is set as the file's folder, which can satisfy the OK condition. Any other
            // current item is added as a system or component instead.
            if (IsInstanceOf(oItem, "TdbFolder"))
            {
                oTdbFilePropWindow.SetFolders(new __Array(new __Usual[] { oItem }));
            }
            else
            {
                oTdbFilePropWindow.SetTdbItems(new __Array(new __Usual[] { oItem }));
            }
            oTdbFilePropWindow.SetFocus();
            oTdbFilePropWindow.Show(3);

            // The list is refreshed only after the dialog ends with result 1.
            if (oTdbFilePropWindow.Result == 1)
            {
                this.RefreshListView();
            }
        }
    }

    /// <summary>
    /// Falls back to the selected record. Folders, records that are not TdbFileRecord, and files
    /// whose check fails (removed from the list) return null. A TdbGroupByFolder as current item is
    /// passed to the dialog for suggestions. On result 1 the row is updated and the record
    /// returned.
    /// </summary>
    public override Torvoza.Galtenix.Classes.DBRecord Properties(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        Torvoza.Galtenix.Classes.FileRecord oFile;
        TdbFilePropertiesDialog oTdbFilePropWindow;

        if (Empty(oItem))
        {
            oItem = this.GetSelectedDBRecord();
        }

        if (Empty(oItem))
        {
            return null;
        }

        if (IsInstanceOfUsual(oItem, "TdbFolder"))
        {
            return null;
        }

        oFile = (Torvoza.Galtenix.Classes.FileRecord)oItem;
        if (!IsInstanceOfUsual(oFile, "TdbFileRecord"))
        {
            DebugOutput("ERROR: File is not of type TdbFileRecord", oFile);
            return null;
        }

        Torvoza.Galtenix.Classes.TdbFileRecord oFileOnClient = (Torvoza.Galtenix.Classes.TdbFileRecord)oFile;

        if (!oFileOnClient.AssertFileExists()) // removes itself from listwindow
        {
            this._UpdateItem(oFileOnClient, new __Symbol("Remove"));
            return null;
        }
        oTdbFilePropWindow = new TdbFilePropertiesDialog(this, oProject, oFileOnClient, false);

        if (IsInstanceOfUsual(this.oItem, "TdbGroupByFolder"))
        {
            oTdbFilePropWindow.TdbGroupByFolder = (Torvoza.Galtenix.Classes.TdbGroupByFolder)this.oItem;
        }

        oTdbFilePropWindow.Show(3);

        if (oTdbFilePropWindow.Result == 1)
        {
            this._UpdateItem(oFile, new __Symbol("Update"));
            return oFile;
        }

        return null;
    }

    public override void SaveAs(params __Usual[] args)
    {
        // Overriden for filtering selected items

        __Array aSelectedItems;
        // Only FileRecord entries of the selection reach _DoSaveAs, so selected folders are
        // dropped.
        __Array aItems = new __Array();

        aSelectedItems = this.GetSelectedDBRecords();
        for (int i = 1; i <= (int)ALen(aSelectedItems); i++)
        {
            if (IsInstanceOfUsual(aSelectedItems[i - 1], "FileRecord"))
            {
                AAdd(aItems, aSelectedItems[i - 1]);
            }
        }

        this._DoSaveAs(aItems);

        return;
    }
}
