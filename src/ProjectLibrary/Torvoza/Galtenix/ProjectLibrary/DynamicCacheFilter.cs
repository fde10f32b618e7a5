using System.Collections.Generic;
using Domain.DynGui;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using XSharp;

namespace Torvoza.Galtenix.ProjectLibrary
{
	/// <summary>
	/// A view filter kept in a view table (flag_no, group_no, group_element_no, type): for the
	/// chosen view type it keeps the group elements stored under that type, and the groups and
	/// flags that hold one of them.
	/// </summary>
	public class DynamicCacheFilter : IDynamicCacheFilter
	{
		protected Project oProject;
		protected DBItem oItem;
		protected string cViewTable;
		protected string cViewType = "";
		protected string cUserViewType = "";
		protected __Array aFlags;
		private HashSet<string> oIncluded = new HashSet<string>();

		public DynamicCacheFilter(Project oProject, string cViewTable)
		{
			this.oProject = oProject;
			this.cViewTable = cViewTable;
		}

		public virtual string ViewType => cViewType;

		/// <summary>Chooses the view type and reads its elements.</summary>
		public virtual void SetViewType(string cViewType)
		{
			this.cViewType = cViewType ?? "";
			RebuildFilter();
		}

		public virtual void RebuildFilter()
		{
			BuildCacheFilter();
		}

		/// <summary>
		/// Reads the elements of the view type; keys are flag, group and element number joined, as
		/// the caches name themselves (No), and each element's group and flag are kept with it.
		/// </summary>
		protected virtual void BuildCacheFilter()
		{
			var oKeys = new HashSet<string>();
			if (!string.IsNullOrEmpty(cViewType))
			{
				var oQuery = new SQLQuery("SELECT flag_no, group_no, group_element_no FROM " + cViewTable + " WHERE type = ?", new __Array(new __Usual[] { cViewType }), false);
				if (!oQuery.Success)
				{
					Functions.DebugOutput("ERROR: Unable to build view filter from " + cViewTable);
					oQuery.Close();
					return;
				}
				while (!oQuery.EOF)
				{
					string cFlag = Functions.FromDBToString(oQuery.FieldGetByName("flag_no"));
					string cGroup = cFlag + Functions.FromDBToString(oQuery.FieldGetByName("group_no"));
					oKeys.Add(cFlag);
					oKeys.Add(cGroup);
					oKeys.Add(cGroup + Functions.FromDBToString(oQuery.FieldGetByName("group_element_no")));
					oQuery.Skip(1);
				}
				oQuery.Close();
			}
			oIncluded = oKeys;
		}

		public virtual bool Include(DynDataCache oWC)
		{
			return (oWC is FlagCache || oWC is GroupCache || oWC is GroupElementCache) && oIncluded.Contains(oWC.No);
		}

		/// <summary>The item the filter is applied to; true when the filter applies to it.</summary>
		public virtual bool SetItem(DBItem oItem)
		{
			this.oItem = oItem;
			return true;
		}
	}
}
