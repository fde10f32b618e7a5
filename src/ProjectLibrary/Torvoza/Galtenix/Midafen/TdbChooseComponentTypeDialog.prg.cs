/*
 * Concrete chooser for a component type. Searches run against the classification table, and
 * suggestions come from the system's classification.
 */
using VO;
using XSharp;

namespace  Torvoza.Galtenix.Midafen
{
	using global::System;
	using global::System.Diagnostics;
	using global::VO;
	using global::Library_XSharp;
	using global::XSharp;
	using global::Torvoza.Galtenix.Classes;
	using global::Torvoza.Galtenix.Library;

	public class TdbChooseComponentTypeDialog : TdbAbstractChooseTypeAndStandardCompDialog
	{
		/// <summary>TdbChooseComponentTypeDialog(oOwner, oProject, oSystem): picks the component type (classification) for a component of the system.</summary>
		public TdbChooseComponentTypeDialog(object oOwner, object oProject, object oSystem)
			: base(oOwner, oProject, oSystem)
		{
		}

		/// <summary>
		/// Fills the list with classification records; callers read their Classification.
		/// </summary>
		public override __Array DoSearch(params __Usual[] uParams)
		{
			return this._SearchComponentTypes();
		}

		/// <summary>
		/// Suggestions are the stored suggestions for the system.
		/// </summary>
		public override __Array DoShowSuggestions(params __Usual[] uParams)
		{
			__Array aResult;

			aResult = this._GetSuggestionsFromSystem();
			return aResult;
		}
	}
}
