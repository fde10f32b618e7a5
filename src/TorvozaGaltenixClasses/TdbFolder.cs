#pragma warning disable 1591
#region DEFINES
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbFolder : LevelItem
	{
		/// <summary>A folder node of the TDB document tree.</summary>
		public TdbFolder(int nId, string cName, Project oProject) : base(nId, cName, oProject)
		{
		}

		protected bool lIsComponentFolder;

		public override string Label
		{
			get
			{
				return this.cName;
			}
		}

		public virtual string NoComponentsStr
		{
			get
			{
				return "";
			}
		}

		public virtual string NoComponentsWithFilesStr
		{
			get
			{
				return "";
			}
		}

		// Load/save methods - not needed, because EFileFolder and EFileFolderFilter 
		// will return false, because SQL table doesnt exist. 
		// Normally, these methods are overwritten in the classes TdbFileFolder and TdbFileFolderFilter
		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}

		public override bool Save()
		{
			return false;
		}

		/// <summary>
		/// Appends [path, files] for this folder, then walks its subfolders depth first. A parent's
		/// entry always comes before its children's. Without a base path nothing is added.
		/// </summary>
		public virtual void GetFilesAndFoldersArray(string cFolder, __Array aArrayToAppend)
		{
			uint nFiles = 0;
			uint i = 1;
			string cFullFolder = "";
			FileRecord oFile;
			__Array aFilesInThisFolder;
			__Array aFilesOfThisFolder;

			// These characters are replaced by "_" in the folder name, so "A/B: C" becomes "A_B_
			// C".
			string[] aInvalidFilenameCharactersToReplaceBySpace = { "\\", "/", ":", "?", "\"", "<", ">", "|" };
			string cValidFileFile;

			if (Empty(cFolder))
			{
				DebugOutput("ERROR: empty folder");
				return;
			}

			cValidFileFile = this.cName;

			// Replace invalid characters with underscores
			foreach (string cChar in aInvalidFilenameCharactersToReplaceBySpace)
			{
				cValidFileFile = StrTran(cValidFileFile, cChar, "_");
			}

			cFullFolder = cFolder + "\\" + cValidFileFile;

			aFilesOfThisFolder = this.GetFiles();

			nFiles = ALen(aFilesOfThisFolder);

			// Copy only the files into a new array
			aFilesInThisFolder = new __Array(new __Usual[0]);
			// GetFiles mixes folders and files. Only FileRecord entries go into the file list.
			for (i = 1; i <= nFiles; i++)
			{
				if (IsInstanceOfUsual(aFilesOfThisFolder[(int)i - 1], "FILERECORD"))
				{
					oFile = (FileRecord)__Usual.ToObject(aFilesOfThisFolder[(int)i - 1]);

					AAdd(aFilesInThisFolder, new __Usual(oFile));
				}
			}

			// Add this folder with all its files
			AAdd(aArrayToAppend, new __Array(new __Usual[] { cFullFolder, aFilesInThisFolder }));

			// This second pass runs after this folder's entry is added, which keeps the
			// parent-first order. Only TdbFileFolder entries recurse.
			for (i = 1; i <= nFiles; i++)
			{
				// Call GetFilesAndFoldersArray() for each subfolder
				if (IsInstanceOfUsual(aFilesOfThisFolder[(int)i - 1], "TDBFILEFOLDER"))
				{
					((TdbFileFolder)__Usual.ToObject(aFilesOfThisFolder[(int)i - 1])).GetFilesAndFoldersArray(cFullFolder, aArrayToAppend);
				}
			}
		}
	}
}
