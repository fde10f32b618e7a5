/*
 * Serves as the root node of the TDB folder tree, whose children are the top-level file folders
 * built by TdbFileFolderFactory. Its fixed id "TopItem" matches the ParentStrId of those folders.
 * GetFiles returns the children directly, and the menu offers only new and download-all, with no
 * edit or delete.
 */
#pragma warning disable 1591
#region DEFINES
using XSharp;
using Languages;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbFolderTopItem : TdbFolder
	{
		/// <summary>The top node of the TDB document tree.</summary>
		public TdbFolderTopItem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
		{
		}

		public override __Array ContextMenuAIDs
		{
			get
			{
				return new __Array(new __Usual[] {
						 new __Array(new __Usual[] { 1280, Language.GetLang("LANG_NEW"), true }),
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

		public override string StrId
		{
			get
			{
				return "TopItem";
			}
		}

		public override __Array GetFiles(params __Usual[] args)
		{
			return this.aChildren;
		}
	}
}
