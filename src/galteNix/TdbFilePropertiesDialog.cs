/*
 * Edits one TDB file record in a modal dialog: a description bound through a
 * GUIElementDBItemContainer, the folders it is filed in (a tree) and the systems and components it
 * belongs to (a list). The constructor lays the groups out from the top of the canvas downward,
 * and each choose button calls the method of the same name. SetFolders and ChooseFile keep
 * lFileSet and lFolderSet current and call _UpdateOKStatus, so OK is enabled only once both a file
 * and a real file folder are set. OK either uploads and saves a new record or saves an existing
 * one through the container, and closes with result 1 only when every step succeeds.
 */
using galteNix;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static Languages.Language;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;

partial class TdbFilePropertiesDialog : ResizableDialog
{
    protected Torvoza.Galtenix.Classes.Project oProject;
    protected bool lGetOnlyComponentFolders;

    protected GUIElementMultiLine oDescGE;
    protected GUIElementMultiLine oFolderGE;

    protected TdbChooseComponentListWin oTdbItemsList;
    protected TdbSelectedFolderTreeWindow oFolderTree;

    protected Torvoza.Galtenix.Classes.TdbFileRecord oFile;
    /// <summary>
    /// Links the description control to the record; the constructor and ChooseFile point its Item
    /// at oFile.
    /// </summary>
    protected GUIElementDBItemContainer oContainer;

    /// <summary>
    /// Holds only the group box made by the latest _AddHeadingAndButton call; earlier ones are not
    /// kept here.
    /// </summary>
    protected GroupBox oGroupBox;
    /// <summary>
    /// The group-by folder used as the source for FillTdbItemSuggetsions; set by the
    /// TdbGroupByFolder setter or by SetFolders.
    /// </summary>
    protected Torvoza.Galtenix.Classes.TdbGroupByFolder oGBFolder;

    protected PushButton oChooseFilePB;
    protected PushButton oChooseFoldersPB;
    protected PushButton oChooseTdbItemsPB;

    protected PushButton oOkButton;
    protected PushButton oPBSuggestions;

    /// <summary>
    /// Together with lFolderSet, the only input to _UpdateOKStatus.
    /// </summary>
    protected bool lFileSet;
    protected bool lFolderSet;

    /// <summary>
    /// TdbFilePropertiesDialog(oOwner, oProject, oFile, lGetOnlyComponentFolders): the file (chosen
    /// for a new one) with its description, the folders it is filed in and the systems and
    /// components it belongs to, each group with its choose button; OK stays off until a file and a
    /// folder are set.
    /// </summary>
    public TdbFilePropertiesDialog(object oOwner, Torvoza.Galtenix.Classes.Project oProject, Torvoza.Galtenix.Classes.TdbFileRecord oFile, bool lGetOnlyComponentFolders)
        : base(oOwner, "IDD_DEFDLG", true)
    {
        this.oProject = oProject;
        this.oFile = oFile;
        this.lGetOnlyComponentFolders = lGetOnlyComponentFolders;
        this.Size = new Dimension(520, 640);
        this.Caption = oFile.Name;
        int nWidth = (int)IVarGet(__Usual.ToObject(CanvasArea), "Width");
        // y grows upward here: the OK button at y 10 sits at the bottom. nTop starts 10 below the
        // top of the canvas and each block subtracts its height. For a canvas 600 high and a new
        // file: 590, then 540 after the file group, 440 after the description, and 240 after the
        // folders.
        int nTop = (int)IVarGet(__Usual.ToObject(CanvasArea), "Height") - 10;

        oContainer = new GUIElementDBItemContainer();
        // Only a new record gets a file choose button; an existing one already has its file.
        if (oFile.IsNew)
        {
            oChooseFilePB = _AddHeadingAndButton(GetLang("LANG_FILE"), new __Symbol("ChooseFile"), nTop, 20);
            nTop -= 50;
        }
        var oDrawer = new DynamicGUIDrawer();
        // The description box is 40 narrower than the canvas and 60 high.
        oDescGE = new GUIElementMultiLine(new __Usual(new __Array(new __Usual[] { nWidth - 40, 60 })));
        oDrawer.Add(GetLang("LANG_DESCRIPTION"), new __Usual(oContainer.bind(oDescGE, new __Symbol("TextValue"), new __Symbol("Description"))));
        oDrawer.Draw(this, new Point(20, nTop), 1, new __Array());
        nTop -= 100;

        // The tree sits 160 below the heading line and is 140 high, inside the 150-high group box
        // that _AddHeadingAndButton draws.
        oChooseFoldersPB = _AddHeadingAndButton(GetLang("LANG_FOLDERS"), new __Symbol("ChooseFolders"), nTop, 150);
        oFolderTree = new TdbSelectedFolderTreeWindow(this, oProject);
        oFolderTree.Origin = new Point(15, nTop - 160);
        oFolderTree.Size = new Dimension(nWidth - 30, 140);
        oFolderTree.Show();
        nTop -= 200;

        oChooseTdbItemsPB = _AddHeadingAndButton(GetLang("LANG_SYSTEMS_AND_COMPONENTS"), new __Symbol("ChooseTdbItems"), nTop, 150);
        oTdbItemsList = new TdbChooseComponentListWin(this, oProject);
        oTdbItemsList.Origin = new Point(15, nTop - 160);
        oTdbItemsList.Size = new Dimension(nWidth - 30, 140);
        oTdbItemsList.Show();
        // Placed at a fixed spot near the bottom and kept disabled until a group-by folder is
        // known and the rights check passes.
        oPBSuggestions = new PushButton(this, -1, new Point(15, 45), new Dimension(120, 24), GetLang("LANG_TDB_COMPONENT_SUGGESTIONS"));
        oPBSuggestions.HyperLabel = new HyperLabel(new __Symbol("FillTdbItemSuggetsions"), GetLang("LANG_TDB_COMPONENT_SUGGESTIONS"));
        oPBSuggestions.Disable();

        oOkButton = new PushButton(this, 1, new Point(nWidth - 190, 10), new Dimension(80, 24), GetLang("LANG_OK"));
        oOkButton.HyperLabel = new HyperLabel(new __Symbol("OK"), GetLang("LANG_OK"));
        var oCancelButton = new PushButton(this, 2, new Point(nWidth - 100, 10), new Dimension(80, 24), GetLang("LANG_CANCEL"));
        oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), GetLang("LANG_CANCEL"));

        // For an existing record, SetFolders sets lFolderSet from the record's folders. For a new
        // one both flags stay false here, so OK starts disabled.
        oContainer.Item = oFile;
        // An existing file is set already; its folders and items are shown.
        lFileSet = !oFile.IsNew;
        if (!oFile.IsNew)
        {
            SetFolders(oFile.Folders);
            SetTdbItems(oFile.TdbItems);
        }
        _UpdateOKStatus();
    }

    public virtual Torvoza.Galtenix.Classes.TdbGroupByFolder TdbGroupByFolder
    {
        set
        {
            oGBFolder = value;

            // Enable Suggestions if rights are set
            if (!oFile.ReadOnly && oProject.User.TdbRights < global::Domain.PermissionLevel.Edit)
            {
                oPBSuggestions.Enable();
            }
        }
    }

    /// <summary>
    /// Puts a choose button at the right edge, 20 below nY, and a heading group box spanning
    /// nY-nHeight-5 to nY+15. For nY 440 and nHeight 150, the box starts at y 285 and is 170 high.
    /// The button's x is canvas width minus 110, so its right edge is 10 from the edge. The
    /// button's label symbol names the dialog method it calls.
    /// </summary>
    public virtual PushButton _AddHeadingAndButton(string cHeading, __Symbol sMethodSym, int nY, __Usual nHeight)
    {
        int nButtonWidth = 100;
        int nLeft = (int)(IVarGet(__Usual.ToObject(CanvasArea), "Width") - 20 - nButtonWidth);

        PushButton oPB = new PushButton(this, -1,
            new Point(10 + nLeft, nY - 20),
            new Dimension(nButtonWidth, 20));

        oPB.HyperLabel = new HyperLabel(sMethodSym, GetLang("LANG_CHOOSE"));
        oPB.OwnerAlignment = 16512;
        oPB.Show();

        GroupBox oGB = new GroupBox(this, -1,
            new Point(10, nY - nHeight - 5),
            new Dimension(IVarGet(__Usual.ToObject(CanvasArea), "Width") - 15, nHeight + 20), cHeading);

        oGB.OwnerAlignment = 1152;

        oGB.SetExStyle(WS_EX_TRANSPARENT);
        oGB.SetStyle(WS_CLIPSIBLINGS);
        oGB.SetStyle(WS_TABSTOP, false);

        oGB.Show();
        oGroupBox = oGB;

        return oPB;
    }

    /// <summary>
    /// Every path that changes lFileSet or lFolderSet ends here.
    /// </summary>
    public virtual void _UpdateOKStatus(params __Usual[] args)
    {
        if (lFileSet && lFolderSet)
        {
            oOkButton.Enable();
        }
        else
        {
            oOkButton.Disable();
        }
    }

    public virtual void Cancel(params __Usual[] args)
    {
        // Result 0; callers act only on result 1.
        EndDialog(0);
    }

    /// <summary>
    /// Lets the user pick a single file. A non-string result from the dialog is treated as an empty
    /// name, which clears lFileSet and resets the icon. The chosen path is stored on the record,
    /// and the caption is reread from oFile.Name.
    /// </summary>
    public virtual void ChooseFile(params __Usual[] args)
    {
        OpenDialog o;
        __Usual uFileName;
        string cFileName = "";

        o = new OpenDialog(this, "");
        o.SetStyle(OFN_ALLOWMULTISELECT, false);
        o.SetStyle(OFN_SHOWHELP, false);
        o.SetStyle(OFN_ENABLESIZING, true);
        o.Show(3);
        uFileName = o.FileName;

        if (!IsString(uFileName))
        {
            DebugOutput("ERROR: file is not string: ", uFileName);
            uFileName = "";
        }

        cFileName = (string)uFileName;
        oFile.UploadFilePath = cFileName;

        oContainer.Item = oFile;

        lFileSet = !Empty(cFileName);

        if (lFileSet)
        {
            this.Icon = oFile.SmallIcon;
        }
        else
        {
            this.Icon = new ICONROFUS();
        }

        this.Caption = oFile.Name;

        _UpdateOKStatus();
    }

    public virtual void ChooseFolders(params __Usual[] args)
    {
        TdbChooseFolderTreeDialog oChooseFolderDialog;

        // Opens the chooser on the folders already selected in the tree; the tree is replaced only
        // when that dialog ends with result 1.
        oChooseFolderDialog = new TdbChooseFolderTreeDialog(this, oProject, lGetOnlyComponentFolders, oFolderTree.SelectedLevels);
        oChooseFolderDialog.Show(3);

        DebugArray(oChooseFolderDialog.SelectedLevels);

        if (oChooseFolderDialog.Result == 1)
        {
            SetFolders(oChooseFolderDialog.SelectedLevels);
        }
    }

    public virtual void ChooseTdbItems(params __Usual[] args)
    {
        TdbChooseSystemAndComponentDialog oChooseSystemDialog;
        __Array aTdbItems;

        // Only editable systems and components are offered. A confirmed selection is merged into
        // the list by SetTdbItems, never replacing what is there.
        oChooseSystemDialog = new TdbChooseSystemAndComponentDialog(this, oProject);
        oChooseSystemDialog.SearchOnlyEditable = true;
        oChooseSystemDialog.Show(3);

        if (oChooseSystemDialog.Result == 1)
        {
            aTdbItems = oChooseSystemDialog.SelectedItems;
            SetTdbItems(aTdbItems);
        }
    }

    /// <summary>
    /// Does nothing without a group-by folder. Otherwise it adds each suggested record that the
    /// list does not already hold by type and ID, so repeated clicks add no duplicates.
    /// </summary>
    public virtual void FillTdbItemSuggetsions(params __Usual[] args)
    {
        __Array aTdbItems;
        Torvoza.Galtenix.Classes.DBRecord oDBItem;

        // Folder is available
        if (!Empty(oGBFolder))
        {
            aTdbItems = oGBFolder.GetSuggestionForTdbItems();

            for (int i = 1; i <= (int)ALen(aTdbItems); i++)
            {
                oDBItem = (Torvoza.Galtenix.Classes.DBRecord)aTdbItems[i - 1];

                if (!oTdbItemsList.ContainsByTypeAndID(oDBItem))
                {
                    oTdbItemsList.Add(oDBItem);
                }
            }
        }
    }

    public virtual __Array GetTdbItems(params __Usual[] args)
    {
        return oTdbItemsList.Items;
    }

    /// <summary>
    /// Any failing step returns without EndDialog, leaving the dialog open.
    /// </summary>
    public virtual void OK(params __Usual[] args)
    {
        Torvoza.Galtenix.Classes.DBItem oDBItem;
        __Array aItems = oTdbItemsList.Items;

        if (oFile.IsNew)
        {
            // For a new file, items still marked new are saved before the list is stored on the
            // file.
            for (int i = 1; i <= (int)ALen(aItems); i++)
            {
                oDBItem = (Torvoza.Galtenix.Classes.DBItem)aItems[i - 1];
                if (oDBItem.IsNew)
                {
                    oDBItem.Save();
                }
            }
            oContainer.SaveToItem(oFile);
            oFile.TdbItems = aItems;
            oFile.Folders = oFolderTree.SelectedLevels;
            // The description is read from the control only after a successful upload, just before
            // the final Save.
            if (oFile.UploadFile(oFile.UploadFilePath))
            {
                oFile.Description = (string)oDescGE.Control.TextValue;
                if (!oFile.Save())
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            // An existing record takes the tree and list contents directly and is saved through
            // the container.
            oFile.Folders = oFolderTree.SelectedLevels;
            oFile.TdbItems = oTdbItemsList.Items;
            if (!oContainer.Save())
            {
                return;
            }
        }

        EndDialog(1);
    }

    public virtual void RemoveAllTdbItem(params __Usual[] args)
    {
        // Setting Items to null clears the list.
        oTdbItemsList.Items = null;
    }

    public virtual void RemoveTdbItem(params __Usual[] args)
    {
        oTdbItemsList.Delete();
    }

    /// <summary>
    /// Replaces the tree contents. Only TdbFileFolder entries go into the tree and set lFolderSet.
    /// A TdbGroupByFolder is kept in oGBFolder instead and may enable suggestions, and other types
    /// are skipped. So an array with only a group-by folder leaves OK disabled.
    /// </summary>
    public virtual void SetFolders(__Array aFolders)
    {
        Torvoza.Galtenix.Classes.TdbFolder oFolder;

        oFolderTree.DeleteAll();
        lFolderSet = false;

        for (int i = 1; i <= (int)ALen(aFolders); i++)
        {
            oFolder = (Torvoza.Galtenix.Classes.TdbFolder)aFolders[i - 1];

            if (IsInstanceOf(oFolder, "TdbGroupByFolder"))
            {
                oGBFolder = (Torvoza.Galtenix.Classes.TdbGroupByFolder)oFolder;
                // Enable Suggestions if rights are set
                if (!oFile.ReadOnly && oProject.User.TdbRights < global::Domain.PermissionLevel.Edit)
                {
                    oPBSuggestions.Enable();
                }
            }
            else if (IsInstanceOf(oFolder, "TdbFileFolder"))
            {
                oFolderTree.AddLevelItem(oFolder);
                lFolderSet = true;
            }
        }

        _UpdateOKStatus();
    }

    /// <summary>
    /// Adds each item unless the list already holds one with the same class name and id. The list
    /// is reread on every pass, so duplicates inside aItems are added once. For example, two
    /// entries of the same component yield a single row.
    /// </summary>
    public virtual void SetTdbItems(__Array aItems)
    {
        __Array aListItems;
        bool lFound;
        object oNewItem;
        object oListItem;

        for (int i = 1; i <= (int)ALen(aItems); i++)
        {
            oNewItem = __Usual.ToObject(aItems[i - 1]);
            aListItems = oTdbItemsList.Items;
            lFound = false;

            for (int j = 1; j <= (int)ALen(aListItems); j++)
            {
                oListItem = __Usual.ToObject(aListItems[j - 1]);
                if (ClassName(oNewItem) == ClassName(oListItem) && IVarGet(oNewItem, "Id") == IVarGet(oListItem, "id"))
                {
                    lFound = true;
                    break;
                }
            }

            if (!lFound)
            {
                oTdbItemsList.Add((Torvoza.Galtenix.Classes.DBRecord)aItems[i - 1]);
            }
        }
    }
}
