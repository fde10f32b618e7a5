using Domain;
using Infrastructure.Data;
using VO;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The application data of the legacy (VO) client: the shared preferences of BaseAppData plus the
	/// shell window and the menu action table that menus and toolbars look up by index (AID - 1024).
	/// </summary>
	public partial class AppData : BaseAppData
	{
		protected AppWindow oShellWindow;
		protected __Array aActions = new __Array();

		public AppData(ISqlExecuter sqlExecuter, string serverName, string databaseName, User user)
			: base(sqlExecuter, serverName, databaseName, user)
		{
		}

		public virtual AppWindow ShellWindow
		{
			get
			{
				return oShellWindow;
			}
			set
			{
				oShellWindow = value;
			}
		}

		/// <summary>The codes of the currencies prices are given in (table currency), for the currency choices.</summary>
		public virtual __Array Currencies => _ReadColumn("SELECT code FROM currency ORDER BY code");

		/// <summary>The lifetime cost categories in their order (table lifetimecost_category), the cost types of a year.</summary>
		public virtual __Array LifetimeCostTypes => _ReadColumn("SELECT name FROM lifetimecost_category ORDER BY no");

		private static __Array _ReadColumn(string cSql)
		{
			var aRes = new __Array();
			var oQuery = new SQLQuery(cSql, new __Array());
			if (oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					aRes.Add(oQuery.FieldGet(1));
					oQuery.Skip();
				}
			}
			oQuery.Close();
			return aRes;
		}

		/// <summary>
		/// The action at index nIndex (its AID less 1024); null for an index the table does not hold.
		/// </summary>
		public virtual Action Action(int nIndex)
		{
			if (nIndex < 0 || nIndex >= aActions.Count)
			{
				return null;
			}
			return (Action)__Usual.ToObject(aActions[nIndex]);
		}

		/// <summary>
		/// Starts the menu action table afresh and puts in the entries the windows name by number (the
		/// VO menu resource stands in no file: its entries are written from the windows that use them).
		/// </summary>
		public virtual void InitActions()
		{
			aActions = new __Array();
			AddPurchaseActions();
			InitRoomListAndTdbActions();
		}

		/// <summary>
		/// Puts in the action of a window's menu item: its label names the window method the item
		/// calls, captioned (and tipped) by the text of the language key.
		/// </summary>
		protected void _AddWindowAction(int nAID, string cMethod, string cLangKey, int nPermission, int nPermissionGroup)
		{
			string cCaption = Languages.Language.GetLang(cLangKey);
			AddAction(new Action(nAID, 0, 0, cCaption, nPermission, nPermissionGroup, new __Usual(new VO.HyperLabel(new __Symbol(cMethod), cCaption, cCaption, cCaption))));
		}

		/// <summary>
		/// Puts an action into the table at the index of its AID (AID - 1024).
		/// </summary>
		public virtual void AddAction(Action oAction)
		{
			int nIndex = oAction.AID - 1024;
			while (aActions.Count <= nIndex)
			{
				aActions.Add(__Usual._NIL);
			}
			aActions[nIndex] = new __Usual(oAction);
		}

		/// <summary>
		/// The projects the signed-in user may see (as the login offers them, sorted by id), each a
		/// Project over this application data; empty when the query fails.
		/// </summary>
		public virtual __Array Projects
		{
			get
			{
				var aProjects = new __Array();
				var query = SqlExecuter.ExecuteQuery("SELECT id, name, constructor FROM project WHERE can_see_this_project(id) ORDER BY id");
				if (!query.Success)
				{
					return aProjects;
				}
				foreach (var row in query)
				{
					aProjects.Add(new __Usual(new Project(DBUtil.FromDbString(row["constructor"]), DBUtil.FromDbString(row["id"]), DBUtil.FromDbString(row["name"]), this, () => SqlExecuter)));
				}
				return aProjects;
			}
		}
	}
}
