/*
 * Field data that can carry a standard value taken from a parent.
 * DynamicDerivedFieldDataCommon.Load reads from the row whether the data is its own, inherited, or
 * changed, and reads the standard value. GetSaveUpdate and GetSaveDelete then choose the SQL
 * action: values shown from the standard are saved by insert, and own values equal to the standard
 * are deleted. OnSaveSuccess clears lDataIsFromStandard after an insert, so later saves update
 * instead.
 */
namespace Torvoza.Galtenix.Classes
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using Torvoza.Galtenix.Library;
	using global::XSharp;
	using global::Domain.Services.DynGUI;


	public abstract class DynamicDerivedFieldData : DynamicDerivedFieldDataCommon
	{
		public abstract override void Revert();

		/// <summary>
		/// Decision order: a field that is not derived gets a plain delete; a value from the
		/// standard becomes an insert; an equal or both-empty value is deleted if
		/// lDoDeleteIfDataEqualsStdData is set or the standard is empty; anything else goes to
		/// GetSaveUpdate. For example, uVal 5, uStdVal 5 and the flag false fall through to the
		/// update path, whose override applies its own checks.
		/// </summary>
		protected override QueryInfo GetSaveDelete(params __Usual[] args)
		{
			if (!lIsDerived)
			{
				return base.GetSaveDelete();
			}
			if (lDataIsFromStandard)
			{
				return GetSaveInsert();
			}
			if (uVal == uStdVal || (XSharp.RT.Functions.Empty(uVal) && XSharp.RT.Functions.Empty(uStdVal)))
			{
				if (lDoDeleteIfDataEqualsStdData || XSharp.RT.Functions.Empty(uStdVal))
				{
					return base.GetSaveDelete();
				}
			}
			return GetSaveUpdate();
		}

		public DynamicDerivedFieldData(global::SQLQuery oQuery, Project oProject, DBItem oItem, Domain.DynGui.WindowCache oWindowCache)
			: base(oQuery, oProject, oItem, oWindowCache)
		{
		}

		public DynamicDerivedFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem)
			: base(oFC, oProject, oItem)
		{
		}
	}


	public abstract class DynamicDerivedFieldDataCommon : DynamicFieldData, IDerivedFieldData
	{
		protected bool lIsDerived;
		protected bool lOverwritten;
		protected bool lDataIsFromStandard;
		protected bool lDataFromStandardExists;
		/// <summary>
		/// Defaults to true, so an own value equal to the standard is removed on save rather than
		/// kept.
		/// </summary>
		protected bool lDoDeleteIfDataEqualsStdData = true;
		/// <summary>
		/// Stays NIL unless Load finds standard data or finds that the row came from the standard.
		/// </summary>
		protected __Usual uStdVal = __Usual._NIL;

		public DynamicDerivedFieldDataCommon(global::SQLQuery oQuery, Project oProject, DBItem oItem, Domain.DynGui.WindowCache oWindowCache)
			: base(oQuery, oProject, oItem, oWindowCache)
		{
		}

		public DynamicDerivedFieldDataCommon(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem)
			: base(oFC, oProject, oItem)
		{
		}


		public virtual bool DataFromStandardExists
		{
			get
			{
				return lDataFromStandardExists;
			}
		}

		public virtual bool DataIsFromStandard
		{
			get
			{
				return lDataIsFromStandard;
			}
		}

		// hat dieses Feld entweder eine Standardelementdeklaration, oder ist von einem Standartelement abgeleitet
		public virtual bool IsDerived
		{
			get
			{
				return lIsDerived;
			}
		}

		public virtual bool Overwritten
		{
			get
			{
				return lOverwritten;
			}
			set
			{
				lOverwritten = value;
			}
		}


		public virtual __Usual StdValue
		{
			get
			{
				// For type "P" the standard value is held as a string and converted to a date with
				// SToD; the cast expects a string.
				if (cType == "P")
				{
					return XSharp.RT.Functions.SToD((string)uStdVal);
				}
				else
				{
					return uStdVal;
				}
			}
		}


		public override void OnSaveSuccess(QueryInfo oQueryInfo)
		{
			base.OnSaveSuccess(oQueryInfo);
			// After a successful INSERT the value is an own row, so later saves take the update or
			// delete path instead of inserting again.
			if (oQueryInfo.Type == QueryInfo.INSERT)
			{
				lDataIsFromStandard = false;
			}
		}

		protected override QueryInfo GetSaveUpdate(params __Usual[] args)
		{
			// Unlike GetSaveDelete, this path deletes an equal value only when
			// lDoDeleteIfDataEqualsStdData is set; it does not also delete when the standard is
			// empty.
			if (lDataIsFromStandard)
			{
				return GetSaveInsert();
			}
			if (lIsDerived)
			{
				if ((XSharp.RT.Functions.Empty(uVal) && XSharp.RT.Functions.Empty(uStdVal)) || uVal == uStdVal)
				{
					if (lDoDeleteIfDataEqualsStdData)
					{
						return base.GetSaveDelete();
					}
				}
			}
			return base.GetSaveUpdate();
		}

		public override bool Load(global::SQLQuery oQuery)
		{
			string cTable = "";
			if (!base.Load(oQuery))
			{
				return false;
			}
			// The row must supply tablename; ArticleFieldDataManager's Get query supplies
			// 'article_data' or 'inherited_data'.
			cTable = (string)oQuery.FieldGetByName("tablename");
			if (lIsDerived)
			{
				// For a derived field, an own row that is not read-only is marked Derived, and a
				// row from any other table means the value came from the standard.
				if (cTable == cDataTable)
				{
					if (!Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("read_only")))
					{
						nMarkType = Infrastructure.DynGUI.MarkType.Derived;
						cToolTipText = Languages.Language.GetLang("LANG_ORIGINAL_VALUE") + ": " + "''";
					}
				}
				else
				{
					lDataIsFromStandard = true;
				}
			}
			// The Changed mark depends only on tablename and applies whether or not the field is
			// derived.
			if (cTable == "changed")
			{
				nMarkType = Infrastructure.DynGUI.MarkType.Changed;
			}
			// The field type picks the standard column: "N" reads numeric, "l" reads logical with
			// a localized yes/no tooltip, and every other type reads text. Each case rewrites the
			// tooltip as the original-value label followed by the quoted value.
			lDataFromStandardExists = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("has_std_data"));
			if (lDataFromStandardExists)
			{
				if (cType == "N")
				{
					uStdVal = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGetByName("std_numeric_data"));
					cToolTipText = Languages.Language.GetLang("LANG_ORIGINAL_VALUE") + ": " + "'" + XSharp.RT.Functions.AsString(uStdVal) + "'";
				}
				else if (cType == "l")
				{
					uStdVal = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("std_logical_data"));
					cToolTipText = Languages.Language.GetLang("LANG_ORIGINAL_VALUE") + ": " + "'" + ((bool)uStdVal ? Languages.Language.GetLang("LANG_YES") : Languages.Language.GetLang("LANG_ANSWER_NO")) + "'";
				}
				else
				{
					uStdVal = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("std_text_data"));
					cToolTipText = Languages.Language.GetLang("LANG_ORIGINAL_VALUE") + ": " + "'" + XSharp.RT.Functions.AsString(uStdVal) + "'";
				}
			}
			else
			{
				// With no separate standard row, a value taken from the standard is itself the
				// standard, so uStdVal copies uVal.
				if (lDataIsFromStandard)
				{
					uStdVal = uVal;
				}
			}
			return true;
		}

		public virtual object StdValueAsObject
		{
			get
			{
				return __Usual.ToObject(uStdVal);
			}
		}

	}
}
