/*
 * Serves as the root node of the system tree. Its menu offers only the option to add a system
 * classification, its children come from the classification factory, and Save writes nothing and
 * returns false.
 */
#pragma warning disable 1591
using XSharp;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbSystemTopItem : TdbLevelItem
	{
		/// <summary>The top node of the TDB system tree.</summary>
		public TdbSystemTopItem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
		{
		}

		#region Properties
		public override __Array ContextMenuAIDs
		{
			get
			{
				return new __Array(new __Usual[] {
					new __Array(new __Usual[] { 1217, Language.GetLang("LANG_ADD_NEW_SYSTEM_CLASSIFICATION"), true }) });
			}
		}

		public override LevelItemFactory Factory
		{
			get
			{
				return new TdbSystemClassificationLevelItemFactory();
			}
		}
		#endregion

		public override bool Save()
		{
			return false;
		}
	}
}
