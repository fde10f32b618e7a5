/*
 * Base for modal dialogs that let the user pick records from a list. A subclass supplies the list
 * window and overrides DoSearch. The Search button fills the list from DoSearch, and Ok collects
 * the picks into SelectedItems before closing with result 1. Cancel, or confirming the abort
 * prompt when nothing is picked, closes with 0. The checkbox and multi-select setters act on the
 * list window, so it must exist before they are used.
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

	public class TdbAbstractChooseItemsDialog : ResizableDialog
	{
		protected Project oProject;
		protected DBRecordListWindow2 oListWin;
		protected PushButton oSearchPB;
		protected __Array aSelected;
		protected bool lUseCheckboxes;
		protected bool lUseMultipleSelect;
		protected bool lOkSuccess;

		public TdbAbstractChooseItemsDialog()
		{
		}

		/// <summary>
		/// TdbAbstractChooseItemsDialog(oOwner, oProject): a modal chooser with OK (default button 1),
		/// Cancel and the search button (100); the subclass adds the list window that suits it.
		/// </summary>
		public TdbAbstractChooseItemsDialog(object oOwner, object oProject)
			: base(oOwner is __Usual uOwner ? __Usual.ToObject(uOwner) : oOwner, "IDD_DEFDLG", true)
		{
			this.oProject = (Project)(oProject is __Usual uProject ? __Usual.ToObject(uProject) : oProject);
			// Starts empty so SelectedItems is never null, even after Cancel.
			aSelected = new __Array();
			// Button IDs matter: OK is 1 and Search is 100, the numbers later passed to
			// DialogWindow_ChangeDefaultPB. Each HyperLabel names the method that the click runs.
			PushButton oOkPB = new PushButton(this, 1, new Point(430, 8), new Dimension(80, 24), Language.GetLang("LANG_OK"));
			oOkPB.HyperLabel = new HyperLabel(new __Symbol("Ok"), Language.GetLang("LANG_OK"));
			PushButton oCancelPB = new PushButton(this, 2, new Point(518, 8), new Dimension(80, 24), Language.GetLang("LANG_CANCEL"));
			oCancelPB.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Language.GetLang("LANG_CANCEL"));
			oSearchPB = new PushButton(this, 100, new Point(430, 392), new Dimension(80, 24), Language.GetLang("LANG_SEARCH"));
			oSearchPB.HyperLabel = new HyperLabel(new __Symbol("Search"), Language.GetLang("LANG_SEARCH"));
		}

		public virtual __Array SelectedItems
		{
			get
			{
				return aSelected;
			}
		}

		public virtual bool UseCheckBoxes
		{
			set
			{
				lUseCheckboxes = value;
				// Passing false only clears the flag; the list's checkboxes are left as they are.
				if (value)
				{
					oListWin.EnableCheckBoxes();
				}
			}
		}

		public virtual bool UseMultipleSelect
		{
			set
			{
				lUseMultipleSelect = value;
				oListWin.MultipleSelect = value;
			}
		}

		public virtual void Cancel(params __Usual[] uParams)
		{
			this.EndDialog(0);
		}

		public virtual __Array DoSearch(params __Usual[] uParams)
		{
			// The default returns an empty array, so Search just empties the list window.
			DebugOutput("ERROR: Must be overwritten");
			return new __Array();
		}

		public virtual void Ok(params __Usual[] uParams)
		{
			lOkSuccess = false;

			// Checked items take precedence over a multiple selection, which takes precedence over
			// the single selected record.
			if (lUseCheckboxes)
			{
				aSelected = oListWin.ItemsChecked;
			}
			else if (lUseMultipleSelect)
			{
				aSelected = oListWin.GetSelectedDBRecords();
			}
			else
			{
				DBRecord oComp;
				oComp = oListWin.GetSelectedDBRecord();
				// No selection gives an empty array, which leads to the abort prompt below.
				aSelected = Empty(oComp) ? new __Array() : new __Array(new __Usual[] { new __Usual(oComp) });
			}

			if (ALen(aSelected) > 0)
			{
				lOkSuccess = true;
				this.EndDialog(1);
				return;
			}

			// Answering no keeps the dialog open for another try.
			if (YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"), Language.GetLang("LANG_NO_ITEMS_SELECTED_DO_YOU_WANT_TO_ABORT"), this))
			{
				this.EndDialog(0);
			}
		}

		public virtual void Search(params __Usual[] uParams)
		{
			__Array aType;

			ShowWaitCursor();

			aType = this.DoSearch();
			oListWin.Items = aType;
			if (ALen(aType) > 0)
			{
				oListWin.SetFocus();
				// After hits, Enter confirms with OK instead of searching again.
				DialogWindow_ChangeDefaultPB(this, 1);
			}

			ShowNormalCursor();
		}
	}
}
