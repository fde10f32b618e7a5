/*
 * Builds TdbFileFolder items from rows of tdb_file_folder and creates new folders. Create first
 * asks the project's TdbManager for a folder with the row's folder_id and returns that one if
 * found; otherwise it builds the folder and registers it there, so each id yields a single shared
 * object. CreateChild chooses a default name that does not clash with its siblings, then stores
 * the new folder through its own Save.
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
	public partial class TdbFileFolderFactory : LevelItemFactory
	{
		public TdbFileFolderFactory(XSharp.__Usual oProject) : base((Project)XSharp.__Usual.ToObject(oProject))
		{
		}

		/// <summary>
		/// When set through the write-only property, Query returns only folders flagged as
		/// component folders.
		/// </summary>
		protected bool lGetOnlyComponentFolders;

		public virtual bool GetOnlyComponentFolders
		{
			set
			{
				lGetOnlyComponentFolders = value;
			}
		}

		public override string Query
		{
			get
			{
				if (this.lGetOnlyComponentFolders)
				{
					return "SELECT * FROM tdb_file_folder WHERE project_id=? AND component_folder IS TRUE ORDER BY position, name";
				}
				else
				{
					return "SELECT * FROM tdb_file_folder WHERE project_id=? ORDER BY position, name";
				}
			}
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			TdbFileFolder oItem;
			TdbManager oTdbManager;

			oTdbManager = (TdbManager)oProject.TdbManager;

			if (oQuery == null)
			{
				return null;
			}

			// The cache lookup converts folder_id with FromDBToDword, while the constructor below
			// uses FromDBToInt.
			oItem = oTdbManager.GetFolder(FromDBToDword(oQuery.FieldGetByName("folder_id")));

			if (oItem != null)
			{
				return oItem;
			}

			oItem = new TdbFileFolder(FromDBToInt(oQuery.FieldGetByName("folder_id")), FromDBToInt(oQuery.FieldGetByName("parent_folder")), FromDBToString(oQuery.FieldGetByName("name")), FromDBToLogic(oQuery.FieldGetByName("component_folder")), new __Usual(oProject));
			oItem.Position = FromDBToInt(oQuery.FieldGetByName("position"));
			oTdbManager.AddFolder(oItem);
			return oItem;
		}

		public override LevelItem CreateChild(params __Usual[] args)
		{
			int nArgs = args != null ? args.Length : 0;
			__Usual oParent = nArgs >= 1 ? args[0] : __Usual._NIL;
			__Usual oProject = nArgs >= 2 ? args[1] : __Usual._NIL;

			TdbFileFolder oFolder;
			SQLQuery oQuery = null;
			string cQuery = "";
			TdbFolder oTopFolder;
			string cNameOfNewFolder = "";
			string cNumberOfFoldersWithThatName = "";

			oTopFolder = (TdbFolder)__Usual.ToObject(oParent);

			cNameOfNewFolder = Language.GetLang("LANG_MIDAFEN_NEW_FOLDER");

			// name_exists is 1 when a sibling has exactly the default name; name_no is the largest
			// number found directly after that name in sibling names, or '' when none has one.
			// With default label X and siblings "X", "X2" and "X5": name_exists is 1, name_no is
			// "5", and the new folder is named "X6".
			cQuery = "SELECT max(case when name = ? then 1 else 0 end) as name_exists, " +
				"coalesce(cast(max(cast(nullif(substring(name FROM ?), '') as integer)) as text), '') as name_no " +
				"FROM tdb_file_folder sub " +
				"WHERE sub.parent_folder";
			// In SQL, = never matches a NULL parent_folder, so an empty parent id is compared with
			// IS instead.
			if (Empty(oTopFolder.ID))
			{
				cQuery += " IS ?";
			}
			else
			{
				cQuery += "=?";
			}

			oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { cNameOfNewFolder, cNameOfNewFolder + "([0-9]*)", oTopFolder.ID }), true);

			if (!oQuery.Success)
			{
                oQuery.Close();
				return null;
			}

			DebugOutput(oQuery.FieldGetByName("name_exists"));
			// If no sibling has exactly the default name, that name is used unchanged, even when
			// numbered variants such as "X3" exist.
			if (FromDBToInt(oQuery.FieldGetByName("name_exists")) == 1)
			{
				cNumberOfFoldersWithThatName = (string)oQuery.FieldGetByName("name_no");
				DebugOutput(cNumberOfFoldersWithThatName);

				// If the folder exists, there is no second number. We accept is as folder number one and continue with two
				if (Empty(cNumberOfFoldersWithThatName))
				{
					cNameOfNewFolder += "1";
				}
				else
				{
					cNameOfNewFolder += AsString(Val(cNumberOfFoldersWithThatName) + 1);
				}
			}

            oQuery.Close();

			oFolder = new TdbFileFolder(0, oTopFolder.ID, cNameOfNewFolder, false, oProject);
			// The folder is marked new before Save, with id 0 until the sequence supplies the real
			// one.
			oFolder.IsNew = true;

			if (oFolder.Save())
			{
				return oFolder;
			}

			// Returns null both when the name query fails and when the insert fails.
			return null;
		}
	}
}
