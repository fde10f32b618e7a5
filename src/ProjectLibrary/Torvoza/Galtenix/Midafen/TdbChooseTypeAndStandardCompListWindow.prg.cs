/*
 * Record list used by the type and standard-component choosers. It rebuilds its columns for one of
 * three views and can report selection changes to a subscribing window. Three flags record which
 * view is built. Each Build method returns early when its view is already current; otherwise it
 * sets its own flag, clears the other two and replaces all columns. Each view saves its column
 * layout under its own key.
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

	public class TdbChooseTypeAndStandardCompListWindow : DBRecordListWindow2
	{
		protected int nListSelectionState;
		/// <summary>
		/// Set through SubscribeToSelectionNotifications; while it is empty, selection changes are
		/// not forwarded.
		/// </summary>
		protected Window oSubscriberWin;
		protected bool lStdCompListView;
		protected bool lTypeSearchListView;
		protected bool lTypeSuggestionListView;

		public TdbChooseTypeAndStandardCompListWindow(object oOwner, Project oProject)
			: base(oOwner, oProject)
		{
		}

		public virtual void BuildStdCompListView(params __Usual[] uParams)
		{
			// Returns early when this view is already shown, so repeated searches don't clear and
			// recreate the columns.
			if (lStdCompListView)
			{
				return;
			}
			lStdCompListView = true;
			lTypeSearchListView = false;
			lTypeSuggestionListView = false;

			DeleteAllColumns();
			ClearColumns();
			// The suffix keeps each view's saved column settings apart, for example "<class
			// name>_StdComp".
			oProperties.cUniqueSavedListColumnsKey = AsString(ClassName(this)) + "_StdComp";
			// The third argument is the column width; columns appear in call order.
			AddSimpleColumnCON(Language.GetLang("LANG_PRODUCT_NAME"), new __Symbol("PRODUCTNAME"), 13);
			AddSimpleColumnCON(Language.GetLang("LANG_NAME"), new __Symbol("NAME"), 15);
			AddSimpleColumnCON(Language.GetLang("LANG_DESCRIPTION"), new __Symbol("DESCRIPTION"), 15);
			AddSimpleColumnCON(Language.GetLang("LANG_ALTERNATIVE_TRADE_NO"), new __Symbol("ALTERNATIVENO"), 13);
			AddSimpleColumnCON(Language.GetLang("LANG_MANUFACTURER"), new __Symbol("MANUFACTURERNAME"), 15);
			AddSimpleColumnCON(Language.GetLang("LANG_SUPPLIER"), new __Symbol("SUPPLIERNAME"), 15);
			// The columns take effect only after BuildListView.
			this.BuildListView();
		}

		public virtual void BuildTypeSearchListView(params __Usual[] uParams)
		{
			if (lTypeSearchListView)
			{
				return;
			}
			lStdCompListView = false;
			lTypeSearchListView = true;
			lTypeSuggestionListView = false;

			DeleteAllColumns();
			ClearColumns();
			oProperties.cUniqueSavedListColumnsKey = AsString(ClassName(this)) + "_type";
			AddSimpleColumnCON(Language.GetLang("LANG_TYPE"), new __Symbol("CLASSIFICATION"), 5);
			AddSimpleColumnCON(Language.GetLang("LANG_TFM_FUNCTION"), new __Symbol("CLASSIFICATIONNAME"), 15);
			AddSimpleColumnCON(Language.GetLang("LANG_PROFESSION_APPLICATION"), new __Symbol("EXAMPLE"), 35);
			AddSimpleColumnCON(Language.GetLang("LANG_EXAMPLES"), new __Symbol("SYNONYMS"), 30);
			this.BuildListView();
		}

		public virtual void BuildTypeSuggestionListView(params __Usual[] uParams)
		{
			if (lTypeSuggestionListView)
			{
				return;
			}
			lStdCompListView = false;
			lTypeSearchListView = false;
			lTypeSuggestionListView = true;

			DeleteAllColumns();
			ClearColumns();
			oProperties.cUniqueSavedListColumnsKey = AsString(ClassName(this)) + "_suggestion";
			AddSimpleColumnCON(Language.GetLang("LANG_TYPE"), new __Symbol("CLASSIFICATION"), 5);
			AddSimpleColumnCON(Language.GetLang("LANG_NAME_SUGGESTION"), new __Symbol("NAMESUGGESTION"), 15);
			AddSimpleColumnCON(Language.GetLang("LANG_TFM_FUNCTION"), new __Symbol("CLASSIFICATIONNAME"), 15);
			AddSimpleColumnCON(Language.GetLang("LANG_PROFESSION_APPLICATION"), new __Symbol("EXAMPLE"), 25);
			AddSimpleColumnCON(Language.GetLang("LANG_EXAMPLES"), new __Symbol("SYNONYMS"), 25);
			this.BuildListView();
		}

		/// <summary>
		/// Runs the base handling first, then sends the subscriber NOTIFY with the
		/// NO_ITEMS_SELECTED symbol and the current selected count, which may be zero.
		/// </summary>
		public override __Usual ListViewSelectionChanged(params __Usual[] uParams)
		{
			base.ListViewSelectionChanged();

			if (Empty(oSubscriberWin))
			{
				return __Usual._NIL;
			}

			int nSelected = oListView.SelectedCount;

			// The subscriber is called late-bound by name, so a window without a Notify method
			// only produces a debug message.
			if (!IsMethod(oSubscriberWin, "NOTIFY"))
			{
				DebugOutput("ERROR: Subscriber window does not have implemented Notify()");
			}
			else
			{
				Send(new __Usual(oSubscriberWin), new __Symbol("NOTIFY"), new __Symbol("NO_ITEMS_SELECTED"), nSelected);
			}

			return __Usual._NIL;
		}

		public virtual void SubscribeToSelectionNotifications(Window oSubscriberWin)
		{
			this.oSubscriberWin = oSubscriberWin;
		}
	}
}
