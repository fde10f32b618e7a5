/*
 * Shared dialog for picking component types or standard components. One list window switches
 * between three column layouts, and each query helper rebuilds the matching layout before
 * returning records for the list. Subclasses map DoSearch and DoShowSuggestions onto these
 * helpers. ShowSuggestions and the inherited Search then put the returned array into the list and
 * move focus and the default button.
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
	using global::Languages;
	using global::Torvoza.Galtenix.Classes;
	using global::Torvoza.Galtenix.Library;
	using static global::XSharp.RT.Functions;
	using static global::Library_XSharp.Functions;

	public class TdbAbstractChooseTypeAndStandardCompDialog : TdbAbstractChooseItemsDialog
	{
		protected FixedText oTopHeader, oSubHeader, oListDesc;
		protected SingleLineEdit oSearchSLE;
		protected PushButton oSuggestionPB;
		protected TdbSystem oSystem;
		protected string cComponentType;

		public TdbAbstractChooseTypeAndStandardCompDialog()
		{
		}

		/// <summary>
		/// TdbAbstractChooseTypeAndStandardCompDialog(oOwner, oProject, oSystem): the headers, the
		/// search field with its button, the suggestions button (for the system's classification),
		/// the hit line and the type and standard-component list.
		/// </summary>
		public TdbAbstractChooseTypeAndStandardCompDialog(object oOwner, object oProject, object oSystem)
			: base(oOwner, oProject)
		{
			// Used by the suggestion query, which is skipped when this is empty.
			this.oSystem = (TdbSystem)(oSystem is __Usual uSystem ? __Usual.ToObject(uSystem) : oSystem);
			oTopHeader = new FixedText(this, -1, new Point(8, 440), new Dimension(590, 20), "");
			oSubHeader = new FixedText(this, -1, new Point(8, 420), new Dimension(590, 20), "");
			// When this field gets focus, Search (100) becomes the default button; see
			// TdbComponentDialogSearch.
			oSearchSLE = new TdbComponentDialogSearch(this, 101, new Point(8, 392), new Dimension(414, 24));
			oSuggestionPB = new PushButton(this, 102, new Point(518, 392), new Dimension(80, 24), Language.GetLang("LANG_TDB_COMPONENT_SUGGESTIONS"));
			oSuggestionPB.HyperLabel = new HyperLabel(new __Symbol("ShowSuggestions"), Language.GetLang("LANG_TDB_COMPONENT_SUGGESTIONS"));
			oListDesc = new FixedText(this, -1, new Point(8, 364), new Dimension(590, 20), "");
			// Must be this list type, because the helpers below cast oListWin to it to switch
			// column layouts.
			oListWin = new TdbChooseTypeAndStandardCompListWindow(this, this.oProject);
		}

		/// <summary>
		/// Returns each standard component classified under cComponentType, sorted by name, with
		/// supplier and manufacturer names joined in. The layout switch happens before the empty
		/// check, so even an empty result shows standard-component columns.
		/// </summary>
		public virtual __Array _GetStandardComponentsForComponentType(params __Usual[] uParams)
		{
			SQLQuery oComponentQ;
			TdbStandardComponent oComponent;
			string cSql = "";
			__Array aResult = new __Array();
			bool lOk;

			((TdbChooseTypeAndStandardCompListWindow)oListWin).BuildStdCompListView();

			if (Empty(cComponentType))
			{
				DebugOutput("ERORR: Empty component type - not searching");
				return new __Array();
			}

			cSql = " SELECT c.*, sup.name AS supplier_name, m.name AS manufacturer_name, sup.organization_no AS supplier_org_no, m.organization_no AS manufacturer_org_no " +
			" FROM tdb_standard_component c " +
				" LEFT JOIN supplier sup ON sup.supplier_id=c.supplier " +
				" LEFT JOIN supplier m ON m.supplier_id=c.manufacturer " +
			", tdb_standard_component_classification std_class " +
			" WHERE TRUE " +
			" AND c.id = std_class.standard_component " +
			" AND std_class.classification = ? " +
			" ORDER BY c.name";

			// The component type is passed as the parameter for the ? placeholder, not spliced
			// into the SQL.
			oComponentQ = new SQLQuery(cSql, new __Array(new __Usual[] { cComponentType }), false);
			if (!oComponentQ.Success)
			{
				oComponentQ.Close();
				return new __Array();
			}

			aResult = new __Array();
			// Stops at the first record that fails to load, shows an error and returns only the
			// components loaded before it.
			while (!oComponentQ.EOF)
			{
				oComponent = new TdbStandardComponent((int)oComponentQ.FieldGetByName("id"), oProject);
				lOk = oComponent.Load(oComponentQ);
				if (!lOk)
				{
					new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
					oComponentQ.Close();
					return aResult;
				}
				AAdd(aResult, new __Usual(oComponent));
				oComponentQ.Skip(1);
			}
			oComponentQ.Close();
			return aResult;
		}

		/// <summary>
		/// Lists the classification suggestions stored for the system's classification, with names
		/// and examples joined from the classification table.
		/// </summary>
		public virtual __Array _GetSuggestionsFromSystem(params __Usual[] uParams)
		{
			SQLQuery oSql;
			TdbSystemComponentClassificationSuggestion oRec;
			__Array aResult;
			string cSql;

			((TdbChooseTypeAndStandardCompListWindow)oListWin).BuildTypeSuggestionListView();

			aResult = new __Array();
			if (Empty(oSystem))
			{
				DebugOutput("WARNING: Empty system: Not showing suggestions");
				return new __Array();
			}

			cSql = "SELECT system_classification, classification, examples, synonyms, name, component_name FROM tdb_system_component_classification_suggestion JOIN tdb_component_classification ON (component_classification = classification) WHERE system_classification=?";
			oSql = new SQLQuery(cSql, new __Array(new __Usual[] { oSystem.ClassificationId }), false);
			// A failed query yields an empty array; Close still runs.
			if (oSql.Success)
			{
				while (!oSql.EOF)
				{
					oRec = new TdbSystemComponentClassificationSuggestion((int)oSql.FieldGetByName("system_classification"), oProject);
					oRec.Load(oSql);
					AAdd(aResult, new __Usual(oRec));
					oSql.Skip(1);
				}
			}
			oSql.Close();

			return aResult;
		}

		/// <summary>
		/// Searches classifications by code, name, synonyms and examples, case-insensitively
		/// through ILIKE. Rows that fail to load are left out.
		/// </summary>
		public virtual __Array _SearchComponentTypes(params __Usual[] uParams)
		{
			SQLQuery oSql;
			__Array aType;
			TdbComponentClassificationRecord oRec;
			string cSearchUpper;
			string cSql;

			((TdbChooseTypeAndStandardCompListWindow)oListWin).BuildTypeSearchListView();

			// Wraps the text in % and turns * into %, so "pu*p" becomes "%pu%p%" and matches
			// anywhere in the column.
			cSearchUpper = "%" + StrTran(oSearchSLE.TextValue, "*", "%") + "%";

			cSql = "SELECT * FROM tdb_component_classification WHERE (classification ILIKE ? OR name ILIKE ? OR synonyms ILIKE ? OR examples ILIKE ?) ORDER BY classification, name";
			oSql = new SQLQuery(cSql, new __Array(new __Usual[] { cSearchUpper, cSearchUpper, cSearchUpper, cSearchUpper }), false);

			aType = new __Array();
			if (oSql.Success)
			{
				// The hit line shows the search text as typed and the row count reported by the
				// query.
				oListDesc.TextValue = StringMergeArray(Language.GetLang("LANG_SEARCH_HITS_RESULTS"), new __Array(new __Usual[] { oSearchSLE.TextValue, oSql.RowCount }));
				while (!oSql.EOF)
				{
					oRec = new TdbComponentClassificationRecord(1, oProject);
					if (oRec.Load(oSql))
					{
						AAdd(aType, new __Usual(oRec));
					}
					oSql.Skip(1);
				}
			}
			oSql.Close();

			return aType;
		}

		public virtual __Array _SearchStandardComponents(params __Usual[] uParams)
		{
			TdbManager oTdbManager;
			__Array aStandardComp = new __Array();

			// Hands the search text to the project's TdbManager; the hit line counts the returned
			// array.
			oTdbManager = (TdbManager)(object)oProject.TdbManager;

			((TdbChooseTypeAndStandardCompListWindow)oListWin).BuildStdCompListView();
			aStandardComp = oTdbManager.SearchStandardComponents((string)oSearchSLE.TextValue, 0);
			oListDesc.TextValue = StringMergeArray(Language.GetLang("LANG_SEARCH_HITS_RESULTS"), new __Array(new __Usual[] { oSearchSLE.TextValue, ALen(aStandardComp) }));
			return aStandardComp;
		}

		public virtual __Array DoShowSuggestions(params __Usual[] uParams)
		{
			DebugOutput("WARNING: Should be overwritten");
			return new __Array();
		}

		/// <summary>
		/// Puts the subclass's suggestions into the list. With hits, focus goes to the list and OK
		/// becomes the default button; otherwise focus returns to the search field with Search
		/// (100) as the default.
		/// </summary>
		public virtual void ShowSuggestions(params __Usual[] uParams)
		{
			__Array aStandardComp;

			ShowWaitCursor();

			aStandardComp = this.DoShowSuggestions();
			if (ALen(aStandardComp) > 0)
			{
				oListDesc.TextValue = Language.GetLang("LANG_TDB_COMPONENT_SUGGESTIONS");
			}
			else
			{
				oListDesc.TextValue = Language.GetLang("LANG_NO_TDB_COMPONENT_SUGGESTIONS");
			}
			oListWin.Items = aStandardComp;
			if (!Empty(aStandardComp))
			{
				oListWin.SetFocus();
				DialogWindow_ChangeDefaultPB(this, 1);
			}
			else
			{
				oSearchSLE.SetFocus();
				DialogWindow_ChangeDefaultPB(this, 100);
			}

			ShowNormalCursor();
		}
	}
}
