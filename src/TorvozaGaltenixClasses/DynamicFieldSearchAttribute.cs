using Domain.DynGui;
using Infrastructure;
using Languages;
using VO;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// A search attribute on one dynamic (DynGUI) field. Setting FieldCache chooses the data column
	/// the field's type is stored in (numeric_data, logical_data or text_data, as DynamicFieldData
	/// stores it) and the operators that fit it. Subclasses join the data table under the alias
	/// cDynAliasPrefix + flag, group, element and field number joined by underscores, or filter
	/// with a sub-select.
	/// </summary>
	public class DynamicFieldSearchAttribute : AbstractSearchAttribute
	{
		protected FieldCache oFieldCache;
		protected string cDynAliasPrefix = "dyn";
		protected string cDataAttributeNoTable = "";

		public DynamicFieldSearchAttribute(Project oProject, string cName) : base(oProject, cName)
		{
			oOperatorClass = new OperatorClassText();
		}

		public virtual FieldCache FieldCache
		{
			get
			{
				return oFieldCache;
			}
			set
			{
				oFieldCache = value;
				if (oFieldCache == null)
				{
					return;
				}
				cName = oFieldCache.LabelOrPostfix;
				switch (oFieldCache.Type)
				{
					case FieldDataType.Float:
						cDataAttributeNoTable = "numeric_data";
						oOperatorClass = new OperatorClassNumeric();
						break;
					case FieldDataType.Boolean:
						cDataAttributeNoTable = "logical_data";
						oOperatorClass = new OperatorClassLogic();
						aValueOptions = new __Array(new __Usual[] {
							new __Array(new __Usual[] { Language.GetLang("LANG_YES"), true }),
							new __Array(new __Usual[] { Language.GetLang("LANG_ANSWER_NO"), false }) });
						break;
					case FieldDataType.Integer:
						cDataAttributeNoTable = "text_data";
						oOperatorClass = new OperatorClassSelection();
						aValueOptions = new __Array();
						if (oFieldCache.DataEnum != null)
						{
							foreach (object oOption in oFieldCache.DataEnum)
							{
								string cOption = oOption?.ToString() ?? "";
								aValueOptions.Add(new __Array(new __Usual[] { cOption, cOption }));
							}
						}
						break;
					default:
						cDataAttributeNoTable = "text_data";
						oOperatorClass = new OperatorClassText();
						break;
				}
				cDataAttribute = JoinAlias + "." + cDataAttributeNoTable;
			}
		}

		/// <summary>
		/// The alias the subclasses join the field's data under: cDynAliasPrefix and the four numbers
		/// separated by underscores, so each field gets its own.
		/// </summary>
		protected string JoinAlias => cDynAliasPrefix + oFieldCache.FlagNo + "_" + oFieldCache.GroupNo + "_" + oFieldCache.GroupElementNo + "_" + oFieldCache.FieldNo;

		public override string GetFromJoinClause(__Array aParams)
		{
			return "";
		}

		public override string GetFromLeftJoinClause(__Array aParams)
		{
			return "";
		}

		/// <summary>
		/// Lets the user pick the field of an attribute that has none yet; null when nothing is
		/// picked. The subclasses show the field tree of their item type.
		/// </summary>
		public virtual DynamicFieldSearchAttribute GetSearchAttribute(Window oOwnerWin)
		{
			return null;
		}
	}
}
