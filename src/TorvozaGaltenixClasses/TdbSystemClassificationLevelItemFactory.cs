/*
 * Loads classifications and creates new children under a classification. Query selects every
 * classification together with a subquery count of its systems in a project. Create turns each row
 * into a TdbSystemClassification whose system count is seeded from that count. CreateChild either
 * asks for a number and name and saves a new sub-classification, or has TdbManager create a
 * system. The query's placeholders are the project id and then, when SystemFilter is true, an
 * ILIKE pattern on the system number, so the caller must bind them in that order.
 */
#pragma warning disable 1591
using XSharp;
using Languages;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Lib = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class TdbSystemClassificationLevelItemFactory : LevelItemFactory
	{
		protected bool lFilter = false;

		public override string Query
		{
			get
			{
				string cQuery = "";

				// coalesce turns a NULL parent into -1, which ParentStrId maps to the root item.
				cQuery = "SELECT id, coalesce(parent, -1) as parent, name, description, guid, system_number, ";

				if (lFilter)
				{
					cQuery += "(select count(*) from tdb_system where classification_id=c.id AND project_id=? AND system_number ILIKE ?) as noSystems ";
				}
				else
				{
					cQuery += "(select count(*) from tdb_system where classification_id=c.id AND project_id=?) as noSystems ";
				}

				// Sorting by parent, then by number, returns siblings together in number order.
				cQuery += "FROM tdb_system_classification c ORDER BY parent, system_number";

				return cQuery;
			}
		}

		public virtual bool SystemFilter
		{
			set
			{
				lFilter = value;
			}
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			if (oQuery == null)
			{
				return null;
			}

			// The name is trimmed before it reaches the constructor.
			TdbSystemClassification oLevelItem = new TdbSystemClassification(oQuery.FieldGetByName("id"), Core.AllTrim(RT.AsString(oQuery.FieldGetByName("name"))), oProject);
			// The noSystems count is set before any system is appended, so HasSystemChildren works
			// on a node that has not been expanded yet.
			oLevelItem.NoSystemChildren = Lib.FromDBToInt(oQuery.FieldGetByName("noSystems"));
			oLevelItem.Load(oQuery);

			return oLevelItem;
		}

		public override LevelItem CreateChild(params __Usual[] aArgs)
		{
			// Arguments are positional (parent, project, type), and any that are missing become
			// NIL.
			int nArgs = aArgs != null ? aArgs.Length : 0;
			__Usual oParent = nArgs >= 1 ? aArgs[0] : __Usual._NIL;
			__Usual oProject = nArgs >= 2 ? aArgs[1] : __Usual._NIL;
			__Usual nType = nArgs >= 3 ? aArgs[2] : __Usual._NIL;

			TdbSystemClassification oThisItem;
			_DialogWindow oDialog;
			bool lLoopLang = true;

			__Array aValues;
			string cName = "";
			string cNumber = "";

			// Type 1 shows a number and name dialog. It repeats while the number is empty and
			// keeps the values already entered.
			if (nType == 1)
			{
				aValues = new __Array(new __Usual[] { "", "" });

				while (lLoopLang)
				{
					lLoopLang = false;

					Library_XSharp.DialogWindowStarter oDialogWindowStarter = new Library_XSharp.DialogWindowStarter();

					oDialogWindowStarter.Start(1, Language.GetLang("LANG_ADD_LEVEL"), new __Array(new __Usual[] { Language.GetLang("LANG_NUMBER"), Language.GetLang("LANG_NAME") }), new __Array(new __Usual[] { "C", "C" }), aValues, true, null, null);

					oDialog = oDialogWindowStarter.DialogWindow;

					oDialog.Show(3);

					// Any result other than 1 ends the loop, and the method falls through to
					// return null.
					if (oDialog.Result == 1)
					{
						aValues = oDialog.Values;

						cNumber = Core.AllTrim((string)aValues[0]);
						cName = Core.AllTrim((string)aValues[1]);

						if (RT.Empty(cNumber))
						{
							VO.Window oShellWindow = (VO.Window)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oProject), "ShellWindow"));
							Lib.InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_YOU_MUST_ENTER_NUMBER"), oShellWindow);

							lLoopLang = true;
						}
						else
						{
							// Id 0 marks the item as new, so Save inserts it with an id from the
							// sequence.
							oThisItem = new TdbSystemClassification(0, cName, oProject);
							oThisItem.Parent = (LevelItem)__Usual.ToObject(oParent);
							oThisItem.Number = cNumber;

							if (oThisItem.Save())
							{
								return oThisItem;
							}
							else
							{
								return null;
							}
						}
					}
				}
			}
			else if (nType == 2)
			{
				// Type 2 reads the parent's Name and ID late-bound and hands them to
				// TdbManager.CreateNewSystem.
				object oParentObject = __Usual.ToObject(oParent);
				TdbManager oTdbManager = (TdbManager)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oProject), "TdbManager"));

				return oTdbManager.CreateNewSystem((string)RT.IVarGet(oParentObject, "Name"), (LevelItem)oParentObject, (int)RT.IVarGet(oParentObject, "ID"));
			}

			// Reached for any other type and after a cancelled dialog.
			return null;
		}
	}
}
