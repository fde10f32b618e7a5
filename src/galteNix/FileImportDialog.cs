/*
 * Provides the folder-choosing and file-gathering steps for import dialogs. ChooseFolder writes
 * the chosen path into the folder button and enables the start button only when a folder was
 * picked. _GetFiles then turns that path into a flat list of full file paths. Subclasses must
 * create oGEFolderButton and oGEIncludeSubDirs before either method runs, because both read those
 * fields.
 */
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using VO;
using XSharp;

/// <summary>
/// DialogWithProgressWindow that supports file import (folder choosing/choose files/choose multiple files).
/// </summary>
public abstract partial class FileImportDialog : DialogWithProgressWindow
{
    protected Project oProject;
    protected GUIElementButton oGEFolderButton;
    protected GUIElementLogical oGEIncludeSubDirs;

    /// <summary>An import dialog of the project, owned by the given window handle.</summary>
    protected FileImportDialog(System.IntPtr oOwner, Project oProject) : base(oOwner)
    {
        this.oProject = oProject;
    }

    /// <summary>
    /// Appends matching full paths to aFilesRes and recurses into subfolders when lFollowSubDirs is
    /// set. A file is kept when its uppercased extension occurs in cFileExtentions, or when
    /// cFileExtentions is "", which keeps every file. For example, ".PDF" is found in ".PDF.DOC".
    /// </summary>
    public virtual void _GetFiles(string cPath, bool lFollowSubDirs, string cFileExtentions, __Array aFilesRes)
    {
        __Array aFiles;
        string cPath2 = "";
        // Adds the separator so that "C:\Data" plus "a.txt" becomes "C:\Data\a.txt".
        if (XSharp.Core.Functions.Right(cPath, 1u) != "\\")
        {
            cPath += "\\";
        }

        // Attribute 16 makes the listing include directory entries, so subfolders can be recursed
        // into.
        aFiles = Directory(cPath + "*.*", 16);
        uint i, loopTo;
        loopTo = ALen(aFiles);
        for (i = 1; i <= loopTo; i++)
        {
            __Array aEntry = (__Array)aFiles[(int)i - 1];
            // Skips the self and parent entries, which would otherwise recurse forever.
            if (aEntry[0] == "." || aEntry[0] == "..")
            {
                continue;
            }

            cPath2 = cPath + (string)aEntry[0];
            if (aEntry[4] == "D")
            {
                if (lFollowSubDirs)
                {
                    _GetFiles(cPath2, lFollowSubDirs, cFileExtentions, aFilesRes);
                }
            }
            else if (XSharp.Core.Functions.Instr(XSharp.Core.Functions.Upper(System.IO.Path.GetExtension(cPath2)), cFileExtentions) || cFileExtentions == "")
            {
                AAdd(aFilesRes, cPath2);
            }
        }
    }

    /// <summary>
    /// Open folder choose window.
    /// </summary>
    public virtual void ChooseFolder(params __Usual[] args)
    {
        StandardFolderDialog oGetFolder = new StandardFolderDialog(new __Usual(this), "");

        if (!oGetFolder.Show())
        {
            return;
        }

        // Once the dialog is confirmed, the start button stays disabled until a non-empty folder
        // has been stored, so a cancelled choice keeps the earlier state.
        oStartStopButton.Disable();

        oGEFolderButton.SetMethodResult("", "");
        if (Empty(oGetFolder.FolderName))
        {
            return;
        }

        oGEFolderButton.SetMethodResult(oGetFolder.FolderName, __Usual.ToObject(oGetFolder.FolderName));
        oStartStopButton.Enable();
    }
}
