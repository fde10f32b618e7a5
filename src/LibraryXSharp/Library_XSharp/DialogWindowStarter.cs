/*
 * Start stores the dialog settings in fields and hands BuildWindow to
 * VulcanDialogService.ShowDialog as a factory. BuildWindow then builds the _DialogWindow from
 * those fields with the parent handle it is given and keeps it, so DialogWindow returns that
 * window afterwards and null before.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;

namespace Library_XSharp
{
	public class DialogWindowStarter
	{
		#region Private Fields

		private _DialogWindow oWindow;

		private string cCaption = "";

		private XSharp.__Array aLabels;

		private XSharp.__Array aTypes;

		private XSharp.__Array aDefault;

		private XSharp.__Array aWidths;

		private XSharp.__Array aElementWidths;

		private int nDialogType;

		private bool lModal;

		#endregion Private Fields



		public virtual _DialogWindow DialogWindow
		{
			get
			{
				return oWindow;
			}
		}



		public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
		{
			// Every setting comes from the fields written by Start, so this builds the intended
			// dialog only when called after Start.
			return oWindow = new _DialogWindow(oParentPointer, nDialogType,
				cCaption, aLabels, aTypes, aDefault, lModal, aWidths,
				aElementWidths);
		}



		public virtual void Start(int nDialogType, string cCaption, XSharp.__Array aLabels, XSharp.__Array aTypes,
			XSharp.__Array aDefault, bool lModal, XSharp.__Array aWidths, XSharp.__Array aElementWidths)
		{
			this.nDialogType = nDialogType;
			this.cCaption = cCaption;
			this.aLabels = aLabels;
			this.aTypes = aTypes;
			this.aDefault = aDefault;
			this.lModal = lModal;
			this.aWidths = aWidths;
			this.aElementWidths = aElementWidths;
			var func = new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildWindow);
			VulcanDialogService.ShowDialog(func);
		}
	}
}
