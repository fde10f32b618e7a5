/*
 * Maps one row of table tdb_file_folder to a node of the TDB document tree, holding its parent
 * folder id, sort position and component-folder flag, and writes its own row back. The
 * IsComponentFolder and Position setters raise lHasChanged only when the value really differs.
 * Save then takes exactly one path, checked in this order: insert when lNew, delete when lDeleted,
 * update when lHasChanged, or nothing. GetFiles returns child folders and this folder's files in
 * one array, which the menu check and TdbFolder.GetFilesAndFoldersArray both walk.
 */
#pragma warning disable 1591
#region DEFINES
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using Languages;
using Torvoza.Galtenix.Library;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbFileFolder : TdbFolder
	{
		/// <summary>A folder of the TDB documents: id, parent folder, name, whether it holds component files.</summary>
		public TdbFileFolder(int nId, int nParentId, string cName, bool lIsComponentFolder, __Usual oProject)
			: base(nId, cName, (Project)__Usual.ToObject(oProject))
		{
			this.nParentID = nParentId;
			this.lIsComponentFolder = lIsComponentFolder;
		}

		/// <summary>
		/// Sort order among sibling folders, written only by the UPDATE in Save;
		/// TdbFileFolderFactory orders rows by position, then name.
		/// </summary>
		protected int nPosition;

		public override __Array ContextMenuAIDs
		{
			get
			{
				//  Empty folders can be completely deleted
				bool lCanDelete = true;

				// Delete is enabled only when the folder has no children and GetFiles returns
				// nothing, so a folder holding files or subfolders cannot be removed from the
				// menu.
				if (ALen(aChildren) > 0 || ALen(this.GetFiles()) > 0)
				{
					lCanDelete = false;
				}

				// Each entry is {action id, localized label, enabled}; only the delete entry can
				// be disabled.
				return new __Array(new __Usual[] {
							new __Array(new __Usual[] { 1280, Language.GetLang("LANG_NEW"), true }),
							new __Array(new __Usual[] { 1282, Language.GetLang("LANG_EDIT"), true }),
							new __Array(new __Usual[] { 1281, Language.GetLang("LANG_DELETE"), lCanDelete }),
							new __Array(new __Usual[] { 1344, Language.GetLang("LANG_MIDAFEN_DOWNLOAD_ALL_FILES"), true })
				});
			}
		}

		public override LevelItemFactory Factory
		{
			get
			{
				return new TdbFileFolderFactory(new __Usual(oProject));
			}
		}

		public virtual bool IsComponentFolder
		{
			get
			{
				return this.lIsComponentFolder;
			}
			set
			{
				bool lIsComponentFolder = value;

				// Raising the flag only on a real change lets Save skip the UPDATE for untouched
				// folders.
				if (lIsComponentFolder != this.lIsComponentFolder)
				{
					this.lHasChanged = true;
					this.lIsComponentFolder = lIsComponentFolder;
				}
			}
		}

		public override string ParentStrId
		{
			get
			{
				// Empty is true for a parent id of 0, so a top-level folder reports "TopItem", the
				// same string TdbFolderTopItem returns as its StrId.
				if (Empty(this.nParentID))
				{
					return "TopItem";
				}

				return AsString(this.nParentID);
			}
		}

		public virtual int Position
		{
			get
			{
				return this.nPosition;
			}
			set
			{
				int nPosition = value;

				if (nPosition != this.nPosition)
				{
					this.lHasChanged = true;
					this.nPosition = nPosition;
				}
			}
		}

		public override string StrId
		{
			get
			{
				return AsString(this.nID);
			}
		}

		public override int TreeImageIndex
		{
			get
			{
				if (this.lIsComponentFolder)
				{
					return 1;
				}
				else
				{
					return 1;
				}
			}
		}

		public override LevelItem AppendChild(LevelItem oItem)
		{
			// AScanExact returns the 1-based position, or 0 when absent, so an item already among
			// the children is not appended twice; the item is returned either way.
			if (AScanExact(this.aChildren, new __Usual(oItem)) == 0)
			{
				base.AppendChild(oItem);
			}

			return oItem;
		}

		public override __Array GetFiles(params __Usual[] args)
		{
			__Array aTdbFiles = new GetTdbFilesForFolderManager(new __Usual(this), new __Usual(this.oProject)) { TdbItem = this }.GetFiles();
			// Child folders come first, followed by the files for this folder, so callers must
			// check each element's type.
			return ArrayMerge(this.aChildren, aTdbFiles);
		}

		public override FileRecord NewFile(params __Usual[] args)
		{
			TdbFolderFile oFile;
			FileServiceManager oFileServiceManager;

			oFileServiceManager = oProject.FileServiceManager;

			// The new file gets this folder as its owner and shares the project's
			// FileServiceManager.
			oFile = new TdbFolderFile(0, new __Usual(this), new __Usual(oProject));
			oFile.FileServiceManager = oFileServiceManager;

			return oFile;
		}

		public override bool Save()
		{
			SQLQuery oResult;

			if (this.lNew)
			{
				// New file folder
				oResult = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "tdb_file_folder_folder_id_seq" }), false);
				if (!oResult.Success)
				{
                    oResult.Close();
					return false;
				}
				// FieldGet(1) is the first column, the value returned by nextval.
				this.nID = (int)oResult.FieldGet(1);
                oResult.Close();
				// position is not part of the insert, so a new row takes the column's default
				// until a later update writes it.
				oResult = new SQLQuery("INSERT INTO tdb_file_folder (folder_id, name, parent_folder, project_id,component_folder) VALUES (?,?,?,?,?)",
											new __Array(new __Usual[] { this.nID, this.cName, this.nParentID, this.oProject.Number, this.lIsComponentFolder }),
											new __Array(new __Usual[] { false, false, true, false, false })
				);
			}
			else if (this.lDeleted)
			{
				// Delete
				oResult = new SQLQuery("DELETE FROM tdb_file_folder WHERE folder_id=?", new __Array(new __Usual[] { this.nID }), false);
			}
			else if (this.lHasChanged)
			{
				// Edit
				oResult = new SQLQuery("UPDATE tdb_file_folder SET name=?, parent_folder=?, position=?, component_folder=? WHERE folder_id=?",
											new __Array(new __Usual[] { this.cName, this.nParentID, this.nPosition, this.lIsComponentFolder, this.nID }),
											new __Array(new __Usual[] { false, true, true, false, false })
				);
			}
			else
			{
				// Nothing to do
				return true;
			}

			// The flags are cleared only on success, so a failed Save keeps the same state and can
			// be repeated; after an insert, later edits go through the UPDATE path.
			if (oResult.Success)
			{
				this.lNew = false;
				this.lDeleted = false;
				this.lHasChanged = false;
                oResult.Close();
				return true;
			}
			else
			{
                // Each query is closed on every path before returning, including the early exit
                // when nextval fails.
                oResult.Close();
				return false;
			}
		}
	}
}
