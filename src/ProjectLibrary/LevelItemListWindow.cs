/*
 * Fills the record list from the factory's query: each result row becomes one item built by the
 * factory, then the base class refreshes the view.
 */
using System;
using XSharp;
using VO;
using Usual = XSharp.__Usual;
using Array = XSharp.__Array;
using Functions = XSharp.RT.Functions;
public class LevelItemListWindow : DBRecordListWindow
{
	protected Torvoza.Galtenix.Classes.LevelItemFactory oFactory;

	public LevelItemListWindow()
	{
	}

	public LevelItemListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject)
	{
	}

	public override void RefreshListView(
	params Usual[] a
	)
	{
		// Without a factory, or when the query fails, the list keeps its previous items.
		if (Functions.Empty(oFactory))
		{
			return;
		}

		var sqlQuery = new SQLQuery(oFactory.Query,
		 oFactory.ExtraParams, (Usual)false);
		if (!sqlQuery.Success)
		{
			sqlQuery.Close();
			return;
		}

		this.aItems = new Array(new Usual[] { });
		while (!sqlQuery.EOF)
		{
			Functions.AAdd(this.aItems,
			(Usual)oFactory.Create(sqlQuery, oProject));
			sqlQuery.Skip(1);
		}
		sqlQuery.Close();

		base.RefreshListView();
	}
}
