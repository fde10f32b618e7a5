/*
 * Shows a component in a tab control with a details page, a relations list, a specification page
 * and the dynamic tabs for "component", and sends reload requests only to the tab on display. The
 * heading reads like "Component: 100 - Pump", or is empty when no item is given. Show selects the
 * details tab once when lFirstShow is set.
 */
using System;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.Internal;
using static XSharp.Internal.TypeFactory;
using Torvoza.Galtenix.Classes;
using VO;
using Languages;
using Functions = global::XSharp.RT.Functions;

namespace galteNix
{
	public class TdbComponentTabWindow : TdbTabWindow
	{
		protected bool lFirstShow;
		protected TdbComponentDetailWindow oDetailWin;

		/// <summary>The component's detail page (DETAIL), its relations to components and systems, its specification (SPEC) and the dynamic tabs placed on components.</summary>
		public TdbComponentTabWindow(TdbViewWindow oOwner, Project oProject) : base(oOwner, oProject)
		{
			// The field data manager is set before any tab is created.
			this.oFieldDataManager = new TdbComponentFieldDataManager(oProject);
			oDetailWin = new TdbComponentDetailWindow(this, oProject);
			this.oTabControl.AppendTab(f._detail, Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
			this.oTabControl.AppendTab(f._tdbcomponentrelationlistwindow, Language.GetLang("LANG_RELATIONS"), new TdbComponentRelationListWindow(this, oProject, oOwner), 0);
			this.oTabControl.AppendTab(f._spec, Language.GetLang("LANG_SPESIFICATION"), new TdbComponentDataWindow(this, oProject), 0);
			this.AppendDynamicTabs("component", 2);
		}
		public override void LoadHeading(DBItem oItem)
		{
			if (!Functions.Empty(oItem))
			{
				TdbComponent oComp = (TdbComponent)oItem;
				oHeading.TextValue = Language.GetLang("LANG_COMPONENT") + ": " + oComp.Number + " - " + oComp.Name;
			}
			else
			{
				oHeading.TextValue = "";
			}
		}
		[ClipperCallingConvention(new string[] { })]
		public override void ReloadSpesification([CompilerGenerated] params __Usual[] a)
		{
			// Reloads when the specification tab is selected, or any tab whose symbol name starts
			// with "DynTab_" in any case; for example, DYNTAB_PRICES gives "DYNTAB_" from Left(…,
			// 7), which matches. Passing true forces the reload.
			if (oTabControl.SelectedTab == f._spec || global::XSharp.Core.Functions.Upper(global::XSharp.Core.Functions.Left(Functions.Symbol2String(oTabControl.SelectedTab), 7u)) == global::XSharp.Core.Functions.Upper("DynTab_"))
			{
				Load(new __Usual[] { oItem, true });
			}
		}
		[ClipperCallingConvention(new string[] { })]
		public override void ReloadStandardComponentData([CompilerGenerated] params __Usual[] a)
		{
			if (oTabControl.SelectedTab == f._detail)
			{
				Window oWin = (Window)__Usual.ToObject(oTabControl.SelectedTabPage);
				// The details page is called late-bound, and only if it has the method.
				if (Functions.IsMethod(oWin, (string)f._reloadstandardcomponentdata))
				{
					Functions.Send(oWin, f._reloadstandardcomponentdata, Array.Empty<__Usual>());
				}
			}
		}
		[ClipperCallingConvention(new string[] { })]
		public override bool SaveAll([CompilerGenerated] params __Usual[] a)
		{
			return base.SaveAll(Array.Empty<__Usual>());
		}
		[ClipperCallingConvention(new string[] { })]
		public override __Usual Show([CompilerGenerated] params __Usual[] a)
		{
			// After the first selection the flag is cleared, so later calls keep the tab the user
			// chose.
			if (lFirstShow)
			{
				oTabControl.SelectTab(new __Usual(f._detail));
				lFirstShow = false;
			}
			base.Show(Array.Empty<__Usual>());
			return __Usual._NIL;
		}
		public virtual void UserViewTypeChanged(string cToType)
		{
			// Forwards the new view type to the specification page, cast to
			// TdbComponentDataWindow.
			if (!Functions.Empty(oTabControl))
			{
				((TdbComponentDataWindow)__Usual.ToObject(oTabControl.GetTabPage(new __Usual(f._spec)))).UserViewTypeChanged(cToType);
			}
		}
	}
}
