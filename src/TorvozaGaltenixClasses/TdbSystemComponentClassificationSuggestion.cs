/*
 * Extends a component classification record with a suggested component name. The name is read from
 * the component_name column after a successful base load.
 */
#pragma warning disable 1591
using XSharp;
using Lib = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class TdbSystemComponentClassificationSuggestion : TdbComponentClassificationRecord
	{
		protected string cNameSuggestion;

		public override string NameSuggestion
		{
			get
			{
				return cNameSuggestion;
			}
		}

		public TdbSystemComponentClassificationSuggestion(int nId, Project oProject) : base(nId, oProject)
		{
			// Runs after the base constructor and guarantees a non-null suggestion, even when
			// nothing is loaded.
			this.cNameSuggestion = this.cNameSuggestion ?? "";
		}

		public override bool Load(SQLQuery oQuery)
		{
			bool lSuccess = base.Load(oQuery);

			if (lSuccess)
			{
				this.cNameSuggestion = Lib.FromDBToString(oQuery.FieldGetByName("component_name"));
			}

			return lSuccess;
		}
	}
}
