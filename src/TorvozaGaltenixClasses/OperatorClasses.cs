using XSharp;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	// The operator sets of the search attributes. Each operator is a pair {shown text, SQL operator};
	// the SQL operator is what AbstractSearchAttribute.BuildWhereCondition puts between the column
	// and the value ("IS NULL" takes no value, "ILIKE" wraps the value in wildcards).

	public class OperatorClassText : OperatorClass
	{
		public OperatorClassText(params __Usual[] p)
		{
			aOperators = new __Array(new __Usual[] {
				new __Array(new __Usual[] { Language.GetLang("LANG_CONTAINS"), "ILIKE" }),
				new __Array(new __Usual[] { Language.GetLang("LANG_SEARCH_EQUALS"), "=" }),
				new __Array(new __Usual[] { "<>", "<>" }),
				new __Array(new __Usual[] { Language.GetLang("LANG_NOT_SET"), "IS NULL" }) });
			nValueFieldType = ValueFieldType.Text;
			cDefaultCoalesceVal = "''";
		}
	}

	public class OperatorClassNumeric : OperatorClass
	{
		public OperatorClassNumeric(params __Usual[] p)
		{
			aOperators = ComparisonOperators();
			nValueFieldType = ValueFieldType.Numeric;
			cDefaultCoalesceVal = "0";
		}

		internal static __Array ComparisonOperators()
		{
			return new __Array(new __Usual[] {
				new __Array(new __Usual[] { Language.GetLang("LANG_SEARCH_EQUALS"), "=" }),
				new __Array(new __Usual[] { "<>", "<>" }),
				new __Array(new __Usual[] { ">", ">" }),
				new __Array(new __Usual[] { ">=", ">=" }),
				new __Array(new __Usual[] { "<", "<" }),
				new __Array(new __Usual[] { "<=", "<=" }),
				new __Array(new __Usual[] { Language.GetLang("LANG_NOT_SET"), "IS NULL" }) });
		}
	}

	public class OperatorClassInteger : OperatorClass
	{
		public OperatorClassInteger(params __Usual[] p)
		{
			aOperators = OperatorClassNumeric.ComparisonOperators();
			nValueFieldType = ValueFieldType.Integer;
			cDefaultCoalesceVal = "0";
		}
	}

	public class OperatorClassDate : OperatorClass
	{
		public OperatorClassDate(params __Usual[] p)
		{
			aOperators = OperatorClassNumeric.ComparisonOperators();
			nValueFieldType = ValueFieldType.DateTime;
		}
	}

	public class OperatorClassLogic : OperatorClass
	{
		public OperatorClassLogic(params __Usual[] p)
		{
			aOperators = new __Array(new __Usual[] {
				new __Array(new __Usual[] { Language.GetLang("LANG_SEARCH_EQUALS"), "=" }) });
			nValueFieldType = ValueFieldType.Combobox;
			cDefaultCoalesceVal = "false";
		}
	}

	public class OperatorClassSelection : OperatorClass
	{
		public OperatorClassSelection(params __Usual[] p)
		{
			aOperators = new __Array(new __Usual[] {
				new __Array(new __Usual[] { Language.GetLang("LANG_SEARCH_EQUALS"), "=" }),
				new __Array(new __Usual[] { "<>", "<>" }),
				new __Array(new __Usual[] { Language.GetLang("LANG_CONTAINS"), "ILIKE" }),
				new __Array(new __Usual[] { Language.GetLang("LANG_NOT_SET"), "IS NULL" }) });
			nValueFieldType = ValueFieldType.Combobox;
			cDefaultCoalesceVal = "''";
		}
	}
}
