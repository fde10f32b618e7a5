using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The attribute lists of one kind of item for NewManager: the subclass builds the attributes
	/// (_BuildAttribs) and names the table prefixes; this maps them to search attributes, import
	/// attributes, list columns and export attributes, leaving out those an attribute has no form for.
	/// </summary>
	public abstract class AttributeBuilder
	{
		protected Project oProject;

		protected AttributeBuilder(Project oProject)
		{
			this.oProject = oProject;
		}

		internal abstract string SearchPrefix { get; }

		internal abstract string ColumnPrefix { get; }

		internal virtual string ExportPrefix { get { return ""; } set { } }

		internal abstract __Array _BuildAttribs();

		public virtual __Array SearchAttribs()
		{
			__Array aRet = new __Array();
			foreach (AllAttribInfo oInfo in Attribs())
			{
				AbstractSimpleSearchAttribute oItem = oInfo.AsAbstractSimpleSearchAttribute(oProject, SearchPrefix);
				if (oItem != null)
					AAdd(aRet, oItem);
			}
			return aRet;
		}

		public virtual __Array ImportAttribs()
		{
			__Array aRet = new __Array();
			foreach (AllAttribInfo oInfo in Attribs())
			{
				ImportAttribute oItem = oInfo.AsImportAttribute(oProject);
				if (oItem != null)
					AAdd(aRet, oItem);
			}
			return aRet;
		}

		/// <summary>The list columns, less those whose symbol is in aDontIncludeSyms.</summary>
		public virtual __Array DbRecordColumns(__Array aDontIncludeSyms)
		{
			__Array aRet = new __Array();
			foreach (AllAttribInfo oInfo in Attribs())
			{
				DBRecordListColumn oItem = oInfo.AsDBRecordListColumn(ColumnPrefix);
				if (oItem != null && AScan(aDontIncludeSyms, oItem.NameSym) == 0)
					AAdd(aRet, oItem);
			}
			return aRet;
		}

		/// <summary>
		/// The list columns of the plain attributes (nSymVarType 0), less those in
		/// aDontIncludeSyms; those in aDefaultOnSyms are shown by default (include option 3), the
		/// others can be chosen (4).
		/// </summary>
		public virtual __Array DbRecordColumnsVAR(__Array aDontIncludeSyms, __Array aDefaultOnSyms)
		{
			__Array aRet = new __Array();
			foreach (AllAttribInfo oInfo in Attribs())
			{
				DBRecordListColumn oItem = oInfo.AsDBRecordListColumn(ColumnPrefix);
				if (oItem != null && oInfo.nSymVarType == 0 && AScan(aDontIncludeSyms, oItem.NameSym) == 0)
				{
					oItem.IncludeOption = AScan(aDefaultOnSyms, oItem.NameSym) > 0 ? 3 : 4;
					AAdd(aRet, oItem);
				}
			}
			return aRet;
		}

		public virtual __Array ExportAttributes()
		{
			__Array aRet = new __Array();
			foreach (AllAttribInfo oInfo in Attribs())
			{
				ExportAttribute oItem = oInfo.AsExportAttribute(ExportPrefix);
				if (oItem != null)
					AAdd(aRet, oItem);
			}
			return aRet;
		}

		private System.Collections.Generic.IEnumerable<AllAttribInfo> Attribs()
		{
			__Array aAtt = _BuildAttribs();
			for (int i = 1; i <= (int)ALen(aAtt); i++)
			{
				yield return (AllAttribInfo)__Usual.ToObject(aAtt[i - 1]);
			}
		}
	}
}
