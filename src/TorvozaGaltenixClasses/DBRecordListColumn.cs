using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// A column of a DB record list: its caption, the access of the record it shows (Var, also the
	/// column's NameSym), the kind of that access, an extra symbol and parameter, width, format type
	/// ("C", "N", "I", "D", "DT", "Price"), include option (1 can be removed, 2 fixed, 3 included,
	/// any other can be included) and the permission group needed to see it.
	/// </summary>
	public class DBRecordListColumn : VO.ListViewColumn
	{
		protected string cName = "";
		protected string cVar = "";
		protected int nSymVarType;
		protected string cExtra = "";
		protected __Usual uParam;
		protected string cType = "";
		protected int nIncludeOption;
		protected int nPermissionGroup;
		protected bool lShowCol;

		public static implicit operator __Usual(DBRecordListColumn oColumn) => new __Usual(oColumn);

		[XSharp.Internal.ClipperCallingConvention(new string[] { "cName", "cVar", "nSymVarType", "cExtra", "uParam", "nWidth", "cType", "nIncludeOption", "nPermissionGroup" })]
		public DBRecordListColumn(params __Usual[] args)
		{
			int nArgs = args == null ? 0 : args.Length;
			cName = nArgs > 0 && IsString(args[0]) ? (string)args[0] : "";
			cVar = nArgs > 1 && IsString(args[1]) ? (string)args[1] : "";
			nSymVarType = nArgs > 2 && IsNumeric(args[2]) ? (int)args[2] : 0;
			cExtra = nArgs > 3 && IsString(args[3]) ? (string)args[3] : "";
			uParam = nArgs > 4 ? args[4] : __Usual._NIL;
			Width = nArgs > 5 && IsNumeric(args[5]) ? (int)args[5] : 10;
			cType = nArgs > 6 && IsString(args[6]) ? (string)args[6] : "C";
			nIncludeOption = nArgs > 7 && IsNumeric(args[7]) ? (int)args[7] : 0;
			nPermissionGroup = nArgs > 8 && IsNumeric(args[8]) ? (int)args[8] : 0;
			Init();
		}

		protected DBRecordListColumn(string cName, string cVar, int nWidth, string cType, int nIncludeOption, int nPermissionGroup)
		{
			this.cName = cName ?? "";
			this.cVar = cVar ?? "";
			this.nSymVarType = (int)VariableType.Extra;
			this.uParam = __Usual._NIL;
			this.Width = nWidth;
			this.cType = cType ?? "C";
			this.nIncludeOption = nIncludeOption;
			this.nPermissionGroup = nPermissionGroup;
			Init();
		}

		private void Init()
		{
			HyperLabel = new VO.HyperLabel(new __Symbol(cVar), cName, cName, "");
			Caption = cName;
			lShowCol = ShownByDefault(nIncludeOption);
		}

		/// <summary>
		/// Columns that can be removed (1), fixed ones (2) and included ones (3) start shown; those
		/// that can only be included (any other option) start hidden.
		/// </summary>
		private static bool ShownByDefault(int nIncludeOption)
		{
			return nIncludeOption >= 1 && nIncludeOption <= 3;
		}

		/// <summary>The caption.</summary>
		public override string Name => cName;

		public virtual string Var => cVar;

		public virtual int SymVarType => nSymVarType;

		public virtual string Extra => cExtra;

		public virtual __Usual Param => uParam;

		public virtual string Type => cType;

		public virtual int IncludeOption
		{
			get
			{
				return nIncludeOption;
			}
			set
			{
				nIncludeOption = value;
				lShowCol = ShownByDefault(value);
			}
		}

		public virtual int PermissionGroup => nPermissionGroup;

		public virtual bool ShowCol
		{
			get
			{
				return lShowCol;
			}
			set
			{
				lShowCol = value;
			}
		}

		public virtual DBRecordListColumn Clone()
		{
			DBRecordListColumn oClone = (DBRecordListColumn)MemberwiseClone();
			oClone.HyperLabel = new VO.HyperLabel(HyperLabel.NameSym, HyperLabel.Caption, HyperLabel.Description, HyperLabel.HelpContext);
			return oClone;
		}
	}

	/// <summary>
	/// A list column whose value is selected by the list query itself: cSelectDataAttribute is
	/// selected AS cGetDataAttribute, from the table its join clause brings in.
	/// </summary>
	public class DBRecordListColumnExtra : DBRecordListColumn
	{
		public string cSelectDataAttribute = "";
		public string cGetDataAttribute = "";
		protected string cTableAndJoin = "";
		protected bool lLeftJoin;
		protected __Array aJoinParams;
		protected uint nDataColIndex;

		public DBRecordListColumnExtra(string cName, __Symbol symVarAccess, int nWidth, string cType, int nIncludeOption, int nPermissionGroup, string cSelect, string cSelectAs, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams)
			: base(cName, Symbol2String(symVarAccess), nWidth, cType, nIncludeOption, nPermissionGroup)
		{
			cSelectDataAttribute = cSelect ?? "";
			cGetDataAttribute = cSelectAs ?? "";
			this.cTableAndJoin = cTableAndJoin ?? "";
			this.lLeftJoin = lLeftJoin;
			this.aJoinParams = aJoinParams;
		}

		/// <summary>Position of this column's value in a row of the list's extra data, 1-based.</summary>
		public virtual uint DataColIndex
		{
			get
			{
				return nDataColIndex;
			}
			set
			{
				nDataColIndex = value;
			}
		}

		/// <summary>
		/// The join clause when the column joins with an inner join, else ""; its parameters are
		/// appended to aParams, so clauses must be asked for in the order of the SQL text.
		/// </summary>
		public virtual string GetFromJoinClause(__Array aParams)
		{
			if (lLeftJoin)
			{
				return "";
			}
			return AppendJoin(aParams);
		}

		public virtual string GetFromLeftJoinClause(__Array aParams)
		{
			if (!lLeftJoin)
			{
				return "";
			}
			return AppendJoin(aParams);
		}

		private string AppendJoin(__Array aParams)
		{
			if (!Empty(aJoinParams))
			{
				Library_XSharp.Functions.AAppend(aParams, aJoinParams);
			}
			return cTableAndJoin;
		}
	}
}
