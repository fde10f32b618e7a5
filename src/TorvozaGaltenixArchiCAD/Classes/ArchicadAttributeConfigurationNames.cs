using Languages;

namespace Torvoza.Galtenix.ArchiCAD.Classes {
	/// <summary>
	/// The names the user knows the ArchiCAD attribute configurations by (ArchicadAttributeConfigurationTypes
	/// holds their type keys).
	/// </summary>
	public static class ArchicadAttributeConfigurationNames {
		public static string Room => Language.GetLang("LANG_ROOM");

		public static string Article => Language.GetLang("LANG_ARTICLE");
	}
}
