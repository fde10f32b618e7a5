/*
 * Base for TDB tree nodes that adds description, guid and number to LevelItem. Each setter sets
 * lHasChanged only when StrEquals finds the new value different. Load reads these fields from the
 * description, guid and system_number columns. ContextMenuAIDs, Factory and TypeText return fixed
 * defaults, and the first two also write debug output.
 */
using System;
using XSharp;
using Torvoza.Galtenix.Library;
using static XSharp.RT.Functions;
using Funcs = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public abstract class TdbLevelItem:LevelItem
	{
		/// <summary>A node of the TDB trees.</summary>
		public TdbLevelItem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
		{
		}

		protected string cDescription;
		
		protected string cGuid;

		protected string cNumber;

		public override __Array ContextMenuAIDs
		{
			get
			{
				Funcs.DebugOutput(AsString(ClassName(this))+" must be implemented");
				return new __Array();
			}
		}

		public virtual String Description
		{
			get
			{
				return this.cDescription;
			}
			set
			{
				var value1 = value;
				if (!Funcs.StrEquals(this.cDescription , value1))
				{
					this.lHasChanged = true;
					this.cDescription = value1;
				}
			}
		}

		public override LevelItemFactory Factory
		{
			get
			{
				Funcs.DebugOutput(AsString(this)+"NA");
				return null;
			}
		}

		public virtual String Guid
		{
			get
			{
				return this.cGuid;
			}
			set
			{
				var value1 = value;
				if (!Funcs.StrEquals(this.cGuid , value1))
				{
					this.lHasChanged = true;
					this.cGuid = value1;
				}
			}
		}


		public override String Label
		{
			get
			{
				// Unless a subclass overrides it, the label is the project's name;
				// TdbAbstractSystem overrides it.
				return this.oProject.Name;
			}
		}


		public virtual String Number
		{
			get
			{
				return this.cNumber;
			}
			set
			{
				var value1 = value;
				if (!Funcs.StrEquals(this.cNumber , value1))
				{
					this.lHasChanged = true;
					this.cNumber = value1;
				}
			}
		}

		public override String StrId
		{
			get
			{
				return "TdbRootItem";
			}
		}

		public override int TreeImageIndex
		{
			get
			{
				return 1;
			}
		}

		public override String TypeText
		{
			get
			{
				return "TdbLevelItem:TypeText overwrite this!";
			}
		}

		public override bool Load(SQLQuery oQuery)
		{
			// Returning false here makes subclass Load methods, such as TdbAbstractSystem's, skip
			// reading their own columns.
			if (Empty(oQuery) || oQuery.EOF)
			{
				Funcs.DebugOutput("Empty query - aborting load");
				return false;
			}

			this.cDescription = Funcs.FromDBToString(oQuery.FieldGetByName("description"));
			this.cGuid = Funcs.FromDBToString(oQuery.FieldGetByName("guid"));
			// For every subclass, the number is read from the system_number column.
			this.cNumber = Funcs.FromDBToString(oQuery.FieldGetByName("system_number"));

			return true;
		}
	}
}
