/*
 * Builds the advanced search field list for TDB data. It starts with the TDB manager's own search
 * attributes, then a separator, then a technical data entry limited to the "spec_only" placement
 * type. After that comes one entry for each Midafen flag not placed at "spec".
 */
using System;
using XSharp;
using Torvoza.Galtenix.Classes;

public class TdbSearchAdvancedViewWindow : AbstractSearchViewWindow
{
	/// <summary>The saved searches are the TDB manager's, as the Midafen search drop-down lists them.</summary>
	public TdbSearchAdvancedViewWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		this.oManager = (TdbManager)oProject.TdbManager;
	}


	public override void BuildSearchFields(params XSharp.__Usual[] a)
	{
		XSharp.__Array aSearchAttribs;
		TdbManager oManager = (TdbManager) oProject.TdbManager;
		// The list starts empty on each call, so building it again does not duplicate entries.
		aSearchFields = new XSharp.__Array();
		aSearchAttribs = oManager.SearchAttribs();
		Library_XSharp.Functions.AAppend(aSearchFields, aSearchAttribs);
		XSharp.RT.Functions.AAdd(aSearchFields, new SearchSeparatorAttribute());
		XSharp.RT.Functions.AAdd(aSearchFields, new TdbSearchDynDataAttribute(oProject, Languages.Language.GetLang("LANG_TECHNICAL_DATA"), "spec_only", ""));
		foreach (Domain.DynGui.FlagCache oFlag in oProject.MidafenWindowCache.Flags)
		{
			// Each flag whose Placement is not "spec" gets an entry with an empty placement type
			// and its FlagNo as the flag filter.
			if (oFlag.Placement != "spec")
			{
				XSharp.RT.Functions.AAdd(aSearchFields, new TdbSearchDynDataAttribute(oProject, oFlag.Name, "", oFlag.FlagNo));
			}
		}
	}


}
