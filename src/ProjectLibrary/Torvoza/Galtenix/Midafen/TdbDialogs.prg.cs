/*
 * Static entry points that open chooser dialogs modally over the project's shell window and turn
 * their outcome into a plain return value.
 */
using XSharp;
using VO;

namespace  Torvoza.Galtenix.Midafen
{
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Diagnostics;
	using global::System.Linq;
	using global::System.Text;
	using global::System.Threading.Tasks;
	using global::Domain.DynGui;
	using global::Library_XSharp;
	using global::Torvoza.Galtenix.Classes;
	using global::VO;
	using global::XSharp;
	using static global::XSharp.RT.Functions;

	public class TdbDialogs
	{
		/// <summary>
		/// Passed to Show to open a dialog modally; OK is the result that a confirmed dialog
		/// reports.
		/// </summary>
		private const int SHOW_MODAL = 3;
		private const int OK = 1;

		public static FieldCache ShowSelectFieldCacheDialog(Project oProject)
		{
			TdbFieldTreeSelectorDialog oDlg = new TdbFieldTreeSelectorDialog(new __Usual(oProject.ShellWindow), new __Usual(oProject), new __Usual(null), "component", "");
			oDlg.Show(SHOW_MODAL);
			// Returns null on cancel or when no field cache was picked.
			if (oDlg.Result == OK && !Empty(oDlg.SelectedFieldCache))
			{
				return oDlg.SelectedFieldCache;
			}
			else
			{
				return null;
			}
		}

		public static string ShowTypeDialog(Project oProject, TdbSystem oSystem)
		{
			TdbChooseComponentTypeDialog oDlg;
			string cType = "";
			__Array aItems;

			oDlg = new TdbChooseComponentTypeDialog(new __Usual(oProject.ShellWindow), new __Usual(oProject), new __Usual(oSystem));

			oDlg.Show(SHOW_MODAL);

			// Any result other than OK, or an empty selection, returns the empty string.
			if (oDlg.Result == OK)
			{
				aItems = oDlg.SelectedItems;
				if (ALen(aItems) > 0)
				{
					// Only the first selected item is used, read as a classification record.
					cType = ((TdbComponentClassificationRecord)__Usual.ToObject(aItems[0])).Classification;
				}
			}

			return cType;
		}
	}
}
