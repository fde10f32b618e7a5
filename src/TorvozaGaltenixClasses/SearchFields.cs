/*
 * Search attribute types each set the operator class for their value type; the date and selection
 * types also adjust the WHERE fragment, and a separator entry has no operators.
 * SimpleImportAttribute writes a cell to the member named by a symbol through IVarPut, after
 * ValidateData. When the cell is NIL, a matching value-type property is set to its default value
 * instead.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class SearchSeparatorAttribute : AbstractSimpleSearchAttribute
	{
		/// <summary>
		/// Takes any arguments and ignores them, passing a null project and empty names to the base
		/// class.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[0])]
		public SearchSeparatorAttribute(params __Usual[] args)
			: base(null, "", "", "", false, null)
		{
		}

		/// <summary>
		/// A separator has no operators, so an empty array is returned on each call.
		/// </summary>
		public override __Array OperatorOptions { get { return new __Array(); } }
		public override ValueFieldType ValueFieldType { get { return ValueFieldType.Separator; } }
	}

	public class SimpleDateSearchAttribute : AbstractSimpleSearchAttribute
	{
		public SimpleDateSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams)
			: base(oProject, cName, cAttribute, cTableAndJoin, lLeftJoin, aJoinParams)
		{
			oOperatorClass = new OperatorClassDate();
		}

		public override string GetWhereCondition(__Array aParams, string cOperator, __Usual uValue)
		{
			//test if value is empty
			if (Empty(uValue) && !XSharp.Core.Functions.Instr("IS NULL", cOperator))
			{
				return "TRUE";
			}
			return base.GetWhereCondition(aParams, cOperator, uValue);
		}
	}

	public class SimpleImportAttribute : ImportAttribute
	{
		protected string cDataType = "";

		/// <summary>
		/// Virtual so subclasses can supply another symbol; AttributeStringId is derived from it
		/// through Symbol2String.
		/// </summary>
		public virtual __Symbol AssignSymbol
		{
			get
			{
				return symAssign;
			}
		}

		public override string AttributeStringId
		{
			get
			{
				return Symbol2String(AssignSymbol);
			}
		}

		public SimpleImportAttribute(string cName, __Symbol symAssign, string cDataType, Project oProject)
			: base(cName, oProject)
		{
			this.symAssign = symAssign;
			this.cDataType = cDataType;
			// This constructor leaves no option list, so ValidateData gets null options.
			aOptionsForSelect = null;
		}

		protected __Symbol symAssign;
		protected __Array aOptionsForSelect = null;
		public SimpleImportAttribute(string cName, __Symbol symAssign, string cDataType, Project oProject, __Array aOptions)
			: base(cName, oProject)
		{
			this.symAssign = symAssign;
			this.cDataType = cDataType;
			aOptionsForSelect = aOptions;
		}

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			__Usual uDataType;
			string symAssigned = "";

			uDataType = uValue;

			// For a NIL cell, property names are upper-cased and compared with the symbol's
			// string. For example, a double property whose upper-cased name matches gets 0.0 via
			// Activator.CreateInstance. If nothing matches, the value becomes an empty string and
			// continues to validation.
			if (IsNil(uDataType))
			{
				symAssigned = Symbol2String(symAssign);

				foreach (System.Reflection.PropertyInfo propertyInfo in oItem.GetType().GetProperties())
				{
					if (propertyInfo.Name.ToUpper().Equals(symAssigned) && propertyInfo.PropertyType.IsValueType)
					{
						IVarPut(oItem, (string)symAssign, new __Usual(Activator.CreateInstance(propertyInfo.PropertyType)));
						return true;
					}
				}

				uDataType = "";
			}

			// ValidateData takes the value by ref and may convert it. When validation fails,
			// nothing is assigned but true is returned, so the import of the row goes on.
			if (!ValidateData(ref uDataType, cDataType, aOptionsForSelect))
			{
				return true;
			}

			try
			{
				IVarPut(oItem, (string)symAssign, uDataType);
			}
			catch (System.FormatException)
			{
			}

			return true;
		}
	}

	public class SimpleLogicSearchAttribute : AbstractSimpleSearchAttribute
	{
		public SimpleLogicSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams)
			: base(oProject, cName, cAttribute, cTableAndJoin, lLeftJoin, aJoinParams)
		{
			oOperatorClass = new OperatorClassLogic();
			// Each option pairs a localized label with the boolean value it stands for.
			aValueOptions = new __Array(new __Usual[] {
				new __Array(new __Usual[] { Languages.Language.GetLang("LANG_YES"), true }),
				new __Array(new __Usual[] { Languages.Language.GetLang("LANG_ANSWER_NO"), false }) });
		}
	}

	public class SimpleNumericSearchAttribute : AbstractSimpleSearchAttribute
	{
		public SimpleNumericSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams)
			: base(oProject, cName, cAttribute, cTableAndJoin, lLeftJoin, aJoinParams)
		{
			oOperatorClass = new OperatorClassNumeric();
		}
	}

	public class SimpleIntegerSearchAttribute : AbstractSimpleSearchAttribute
	{
		public SimpleIntegerSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams)
			: base(oProject, cName, cAttribute, cTableAndJoin, lLeftJoin, aJoinParams)
		{
			oOperatorClass = new OperatorClassInteger();
		}
	}

	public class SimpleSelectionSearchAttribute : AbstractSimpleSearchAttribute
	{
		private string cValueOptionsSelectAttribute = "";
		public SimpleSelectionSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams, __Array aValueOptions, string cValueOptionsSelectAttribute)
			: base(oProject, cName, cAttribute, cTableAndJoin, lLeftJoin, aJoinParams)
		{
			oOperatorClass = new OperatorClassSelection();
			this.aValueOptions = aValueOptions;
			this.cValueOptionsSelectAttribute = cValueOptionsSelectAttribute;
		}

		public override string GetWhereCondition(__Array aParams, string cOperator, __Usual uValue)
		{
			// The option-select column is used only for "=" and "<>". For example, with a select
			// attribute set, "=" compares that column, while other operators keep cDataAttribute.
			string cAttrib = cDataAttribute;

			if (!Empty(cValueOptionsSelectAttribute))
			{
				if (cOperator == "=" || cOperator == "<>")
				{
					cAttrib = cValueOptionsSelectAttribute;
				}
			}

			return (string)BuildWhereCondition(aParams, cOperator, uValue, cAttrib);
		}
	}

	public class SimpleTextSearchAttribute : AbstractSimpleSearchAttribute
	{
		public SimpleTextSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams)
			: base(oProject, cName, cAttribute, cTableAndJoin, lLeftJoin, aJoinParams)
		{
			oOperatorClass = new OperatorClassText();
		}
	}
}
