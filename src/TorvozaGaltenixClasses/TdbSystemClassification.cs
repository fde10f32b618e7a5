/*
 * Represents a system classification as a tree node. It builds its context menu from the children
 * it holds, keeps a count of its TdbSystem children and writes itself to the
 * tdb_system_classification table. The factory seeds the count from a query through
 * NoSystemChildren. The first appended system then resets it, and AppendChild and RemoveChild keep
 * it current from there. Save checks lNew, then lDeleted, then lHasChanged, and does an insert, a
 * delete or an update for the first flag that is set. StrId and ParentStrId build keys of the form
 * "TdbSystemClassification" plus an id, which link each node to its parent.
 */
#pragma warning disable 1591
using XSharp;
using Languages;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Lib = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbSystemClassification : TdbLevelItem
	{
		/// <summary>A system classification of the project; id 0 makes a new one.</summary>
		public TdbSystemClassification(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject)
			: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)XSharp.__Usual.ToObject(oProject))
		{
		}

		/// <summary>
		/// Number of system children. It starts as the noSystems count from the factory query and
		/// is recounted once systems are appended.
		/// </summary>
		protected int nNoSystemChildren;
		/// <summary>
		/// Stays false until the first system is appended, so the reset of the seeded count happens
		/// only once.
		/// </summary>
		protected bool lSystemsLoaded = false;

		#region Properties

		public override __Array ContextMenuAIDs
		{
			get
			{
				bool lAddSystem = false;
				bool lAddClassification = false;
				bool lAddLevel = false;

				// With no children, the system, classification and level entries are all enabled.
				if (RT.Empty(aChildren) || RT.ALen(aChildren) == 0)
				{
					lAddSystem = true;
					lAddClassification = true;
					lAddLevel = true;
				}
				else if (RT.IsInstanceOfUsual(aChildren[0], "TdbSystemClassification"))
				{
					// The children are classifications, so only the add-system-classification
					// entry (1217) is enabled.
					lAddSystem = true;
				}
				else if (nNoSystemChildren > 0)
				{
					// Children exist but are not classifications, so a new system can be added
					// only when the count is positive. With a count of zero, both add flags stay
					// false.
					lAddClassification = true;
				}

				// Each entry is {action id, caption, enabled}. The level entry (1219) has a NIL
				// caption.
				return new __Array(new __Usual[] {
					new __Array(new __Usual[] { 1217, Language.GetLang("LANG_ADD_NEW_SYSTEM_CLASSIFICATION"), lAddSystem }),
					new __Array(new __Usual[] { 1240, Language.GetLang("LANG_NEW_T") + " " + Core.Lower(Language.GetLang("LANG_SYSTEM")), lAddClassification }),
					new __Array(new __Usual[] { 1236, Language.GetLang("LANG_SHOW_ALL_SYSTEMS"), true }),
					new __Array(new __Usual[] { 1237, Language.GetLang("LANG_SHOW_ALL_SYSTEMS_WITH_COMPONENTS"), true }),
					new __Array(new __Usual[] { 1235, Language.GetLang("LANG_RENAME_LEVEL"), true }),
					new __Array(new __Usual[] { 1219, __Usual._NIL, lAddLevel })
				});
			}
		}

		public override LevelItemFactory Factory
		{
			get
			{
				return new TdbSystemClassificationLevelItemFactory();
			}
		}

		public virtual bool HasSystemChildren
		{
			get
			{
				return nNoSystemChildren > 0;
			}
		}

		public override string Label
		{
			get
			{
				// For example, number "21" and name "Pipes" give "21 - Pipes".
				return cNumber + " - " + cName;
			}
		}

		public virtual int NoSystemChildren
		{
			set
			{
				nNoSystemChildren = value;
			}
		}

		public override string ParentStrId
		{
			get
			{
				// Parent ids below 1 attach the node to the root item, including the -1 that the
				// factory query gives for a NULL parent.
				if (nParentID >= 1)
				{
					return "TdbSystemClassification" + RT.AsString(nParentID);
				}
				else
				{
					return "TdbRootItem";
				}
			}
		}

		public override string StrId
		{
			get
			{
				return "TdbSystemClassification" + RT.AsString(nID);
			}
		}

		public override int TreeImageIndex
		{
			get
			{
				return 1;
			}
		}

		public override string TypeText
		{
			get
			{
				return Language.GetLang("LANG_SYSTEM_CLASSIFICATION");
			}
		}

		#endregion

		public override LevelItem AppendChild(LevelItem oItem)
		{
			if (oItem is TdbSystem)
			{
				__Usual uItem = oItem;
				// AScan returns a 1-based position, or 0 if the item is absent. A system that is
				// already present is returned without being counted or appended again.
				if (RT.AScan(aChildren, uItem) > 0)
				{
					return oItem;
				}
				else
				{
					// The first append replaces the seeded query count, so from then on the count
					// reflects appended systems only.
					if (!lSystemsLoaded)
					{
						nNoSystemChildren = 0;
						lSystemsLoaded = true;
					}
					nNoSystemChildren += 1;
				}
			}

			return base.AppendChild(oItem);
		}

		public override bool Load(SQLQuery oQuery)
		{
			if (base.Load(oQuery))
			{
				// Read after the base load. Through the factory's coalesce, a NULL parent arrives
				// here as -1.
				nParentID = Lib.FromDBToInt(oQuery.FieldGetByName("parent"));
				return true;
			}

			return false;
		}

		public override bool MoveTo(DBRecord oDBRecord)
		{
			// Only systems and classifications can move under this node. Any other record returns
			// false without calling the base.
			if (oDBRecord is TdbSystem || oDBRecord is TdbSystemClassification)
			{
				return base.MoveTo(oDBRecord);
			}

			return false;
		}

		public override bool RemoveChild(LevelItem oItem)
		{
			if (oItem is TdbSystem)
			{
				// Only systems change the counter that HasSystemChildren and the menu read.
				nNoSystemChildren -= 1;
			}

			return base.RemoveChild(oItem);
		}

		public override bool Save()
		{
			SQLQuery oQuery;

			if (lNew)
			{
				// The id comes from the sequence before the insert, so nID is set on the object
				// and used in the row.
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "public.tdb_system_classification_id_seq" }));

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				nID = Lib.FromDBToInt(oQuery.FieldGet(1));

				oQuery.Close();

				oQuery = new SQLQuery(
					"INSERT INTO tdb_system_classification (id, parent, name, description, system_number) VALUES (?,?,?,?,?)",
					new __Array(new __Usual[] { nID, nParentID, cName, cDescription, cNumber }),
					new __Array(new __Usual[] { false, true, true, true, true }));

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				// lNew is cleared only after a successful insert, so a failed Save tries the
				// insert again next time.
				lNew = false;
				oQuery.Close();
				return true;
			}
			else if (lDeleted)
			{
				// Checked only when lNew is false. The row is deleted by id, and lDeleted is left
				// as it is.
				oQuery = new SQLQuery("DELETE FROM tdb_system_classification WHERE id = ?", new __Array(new __Usual[] { nID }), false);

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				oQuery.Close();

				return true;
			}
			else if (lHasChanged)
			{
				// The parent is taken from oParent, with 0 when there is none, whereas the insert
				// writes nParentID.
				oQuery = new SQLQuery(
					"UPDATE tdb_system_classification SET name=?, system_number=?, description=?, parent=? WHERE id=?",
					new __Array(new __Usual[] { cName, cNumber, cDescription, oParent == null ? 0 : oParent.ID, nID }),
					new __Array(new __Usual[] { true, true, true, true, false }));

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				oQuery.Close();

				// lHasChanged is cleared only on success. With none of the three flags set, Save
				// does nothing and returns true.
				lHasChanged = false;
			}

			return true;
		}
	}
}
