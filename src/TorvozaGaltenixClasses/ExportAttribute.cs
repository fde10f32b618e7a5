/*
 * Describes one column of an export or grid list: its SQL select expression, optional alias,
 * label, type and format, plus the position and inclusion state that IGridAttributeDefinition
 * needs. It exists only in memory, since Load and Save do nothing and return false. The integer
 * include option passed to the constructor becomes a ListViewColumnIncludeOption. That option sets
 * the initial IsIncluded, and Reset restores it together with the default position.
 * ExportAttributeExtra adds a join clause and its parameters for columns drawn from tables that
 * the main FROM clause does not join.
 */
using XSharp;
using System.ComponentModel;
using Frontend.Controls.WPF.GridListView;

namespace Torvoza.Galtenix.Classes
{
	public class ExportAttribute : DBRecord, IGridAttributeDefinition, INotifyPropertyChanged
	{
		protected string cAttributeSelect;
		protected string cLabel;
		protected string cSelectAs;
		protected int nType;
		protected string cFormatType;
		private string cGroupName;
		private string cHelpText;
		private int nCurrentPosition;
		private int nDefaultPosition;
		private ListViewColumnIncludeOption oIncludeOption;
		private bool lIsIncluded;
		public string AttributeSelect
		{
			get
			{
				return cAttributeSelect;
			}
		}
		public string FormatType
		{
			get
			{
				return cFormatType;
			}
		}
		/// <summary>
		/// Reading Name returns the label, while setting Name goes to the base record and leaves
		/// cLabel unchanged.
		/// </summary>
		public sealed override string Name
		{
			get
			{
				return cLabel;
			}
			set
			{
				base.Name = value;
			}
		}
		public string SelectAs
		{
			get
			{
				// Select "c1.name" with alias "cust1_name" gives "c1.name AS cust1_name". With an
				// empty alias, only the select expression is returned.
				return cAttributeSelect + (!XSharp.RT.Functions.Empty(cSelectAs) ? " AS " + cSelectAs : "");
			}
		}
		public string SelectName
		{
			get
			{
				// Returns the name under which the column appears in the query result: the alias
				// if one is set, otherwise the raw select expression.
				if (!XSharp.RT.Functions.Empty(cSelectAs))
				{
					return cSelectAs;
				}
				return cAttributeSelect;
			}
		}
		public int Type
		{
			get
			{
				return nType;
			}
		}

		// Interface
		public int CurrentPosition
		{
			get
			{
				return nCurrentPosition;
			}
			set
			{
				int nValue = value;
				nCurrentPosition = nValue;
			}
		}

		// Interface
		public int DefaultPosition
		{
			get
			{
				return nDefaultPosition;
			}
			set
			{
				nDefaultPosition = value;
			}
		}

		// Interface
		public string GroupName
		{
			get
			{
				return cGroupName;
			}
			set
			{
				string cValue = value;
				cGroupName = cValue;
			}
		}

		// Interface
		public string HelpText
		{
			get
			{
				return cHelpText;
			}
			set
			{
				cHelpText = value;
			}
		}

		// Interface
		public ListViewColumnIncludeOption IncludeOption
		{
			get
			{
				return oIncludeOption;
			}
			set
			{
				oIncludeOption = value;
			}
		}

		// Interface
		public bool IsIncluded
		{
			get
			{
				return lIsIncluded;
			}
			set
			{
				lIsIncluded = value;
			}
		}
		public string Label
		{
			get
			{
				return cLabel;
			}
			set
			{
				cLabel = value;
			}
		}

		// SelectAs IS solely provided to enable multiple SELECTONS TO THE SAME TABLE
		// E.G SELECT cust1_name,cust1_zc SUCH THAT cust1 IS ALIASED FOR TABLE Customer
		public ExportAttribute(string cAttributeSelect, string cSelectAs, string cLabel, int nIncludeOption, int nType, string cFormatType) : // APPEARS IN AS LABEL IN DYNAMIC GUI
		base(0,null)
		{
			this.cAttributeSelect = this.cAttributeSelect ?? "";
			this.cSelectAs = this.cSelectAs ?? "";
			this.cLabel = this.cLabel ?? "";
			this.cFormatType = this.cFormatType ?? "";
			this.cGroupName = this.cGroupName ?? "";
			this.cHelpText = this.cHelpText ?? "";
			this.cAttributeSelect = cAttributeSelect;
			this.cSelectAs = cSelectAs;
			this.cLabel = cLabel;
			this.nType = nType;
			this.cFormatType = cFormatType;
			SetIncludeOption(nIncludeOption);
			// IsIncluded starts true only for CAN_BE_REMOVED and INCLUDED, the same rule Reset
			// uses, so a FIXED column starts not included.
			IsIncluded = oIncludeOption == ListViewColumnIncludeOption.CAN_BE_REMOVED || oIncludeOption == ListViewColumnIncludeOption.INCLUDED;
		}
		public override bool Load(global::SQLQuery oQuery)
		{
			return false;
		}
		public override bool Save()
		{
			return false;
		}
		public void Reset()
		{
			if (IncludeOption == ListViewColumnIncludeOption.INCLUDED || IncludeOption == ListViewColumnIncludeOption.CAN_BE_REMOVED)
			{
				IsIncluded = true;
			}
			else
			{
				IsIncluded = false;
			}
			// If DefaultPosition was never set, the current position resets to 0.
			nCurrentPosition = nDefaultPosition;
		}
		private void SetIncludeOption(int nIncludeOption)
		{
			// 1 maps to CAN_BE_REMOVED, 2 to FIXED and 3 to INCLUDED. Any other value, including 0
			// or a negative number, maps to CAN_BE_INCLUDED.
			if (nIncludeOption == 1)
			{
				oIncludeOption = ListViewColumnIncludeOption.CAN_BE_REMOVED;
			}
			else if (nIncludeOption == 2)
			{
				oIncludeOption = ListViewColumnIncludeOption.FIXED;
			}
			else if (nIncludeOption == 3)
			{
				oIncludeOption = ListViewColumnIncludeOption.INCLUDED;
			}
			else
			{
				oIncludeOption = ListViewColumnIncludeOption.CAN_BE_INCLUDED;
			}
		}
	}

	// USE THIS ExportAttribute TO ALLOW THE EXPORT OF DATA WHEN THEY USE JOINS IN THE DYNAMIC COLUMN SEARCH
	public class ExportAttributeExtra : ExportAttribute
	{
		protected string cTableAndJoin;
		protected XSharp.__Array aJoinParams;
		// THE CLAUSE CONTAINING THE TABLE THE COLUMN FIELD_NO IS TAKEN FROM
		// NEEDED TO JOIN TABLES THAT ARE NOT JOINED IN FROM CLAUSE
		public virtual string TableAndJoin
		{
			get
			{
				return cTableAndJoin;
			}
		}
		public ExportAttributeExtra(string cAttributeSelect, string cSelectAs, string cLanguage, int nIncludeOption, int nType, string cFormatType, string cTableAndJoin, XSharp.__Array aJoinParams) : base(cAttributeSelect,cSelectAs,cLanguage,nIncludeOption,nType,cFormatType)
		{
			this.cTableAndJoin = this.cTableAndJoin ?? "";
			this.cTableAndJoin = cTableAndJoin;
			this.aJoinParams = aJoinParams;
		}
		public virtual string GetFromLeftJoinClause(XSharp.__Array aParams)
		{
			// When join parameters exist, they are added to aParams through AAppend before the
			// clause is returned. The caller must therefore place the clause where its
			// placeholders fall in parameter order. An empty or null aJoinParams leaves aParams
			// untouched.
			if (!XSharp.RT.Functions.Empty(aJoinParams))
			{
				Library_XSharp.Functions.AAppend(aParams, aJoinParams);
			}
			return cTableAndJoin;
		}
	}
}
