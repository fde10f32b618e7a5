/*
 * Builds one grouping folder for each parent system classification that has systems in the
 * project. The query joins each system to its classification and that classification to its
 * parent, then groups by the parent's id and label. The documented-only and contract limits add
 * conditions, and each may need a join to components.
 */
#pragma warning disable 1591
#region DEFINES
using System.Linq;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbGetSystemClassificationFactory : TdbGroupByFolderFactory
	{
		public TdbGetSystemClassificationFactory(Project oProject, Serial oSerial) : base(oProject, oSerial)
		{
		}

		public override void BuildQueryAndParams(params __Usual[] args)
		{
			string cQuery1 = "";
			string cCombinedQuery = "";
			string cLimitToContract = "";

			if (this.oCreateItemsForLI != null)
			{
				cLimitToContract = this.oCreateItemsForLI.LimitToContract;
			}

			cQuery1 = "SELECT sys_class_parent.id as sys_class_id, " +
						"sys_class_parent.system_number || ' - ' || sys_class_parent.name as name " +
						"FROM tdb_system sys " +
						"JOIN tdb_system_classification sys_class " +
						"ON (sys_class.id=sys.classification_id) " +
						"JOIN tdb_system_classification sys_class_parent " +
						"ON (sys_class_parent.id = sys_class.parent) ";

			cCombinedQuery = "WHERE sys.project_id = ? ";

			this.aExtraParams = new __Array(new __Usual[] { this.oProject.Number });

			// The component join is needed by both the documented-only and the contract
			// conditions. This flag keeps the alias comp from being joined twice when both apply.
			bool lAlreadyGotComponents = false;

			if (this.lLimitToOnlyDocumentedFolders)
			{
				lAlreadyGotComponents = true;
				cQuery1 += " LEFT JOIN tdb_component comp ON (comp.system = sys.id) ";
				// A system counts as documented if it has a file mapping itself, or if one of its
				// components or that component's standard component has one.
				cCombinedQuery += " AND (  EXISTS (select * from tdb_system_file_map sys_map WHERE sys_map.system_id = sys.id)" +
					" OR  EXISTS (select * from tdb_component_file_map comp_map WHERE comp_map.component_id = comp.id)" +
					" OR  EXISTS (select * from tdb_standard_component_file_map std_map WHERE std_map.component_id = comp.standard_component_id)) ";
			}

			if (!Empty(cLimitToContract))
			{
				if (!lAlreadyGotComponents)
				{
					// LEFT JOIN keeps systems without components; their comp columns are NULL.
					cQuery1 += " LEFT JOIN tdb_component comp ON (comp.system = sys.id) ";
				}

				if (cLimitToContract != "ISNULL")
				{
					// The same contract number is bound twice, once per placeholder. A system
					// matches if either it or one of its components has that contract.
					cCombinedQuery += " AND (comp.contract_no = ? OR sys.contract_no = ?) ";
					AAdd(this.aExtraParams, cLimitToContract);
					AAdd(this.aExtraParams, cLimitToContract);
				}
				else
				{
					cCombinedQuery += " AND (comp.contract_no IS NULL OR sys.contract_no IS NULL) ";
				}
			}

			// GROUP BY 1,2 collapses all systems sharing a parent classification into one row.
			this.cQuery = cQuery1 + cCombinedQuery + " GROUP BY 1,2 ORDER BY name ";
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			TdbGroupByFolder oItem;

			if (oQuery == null)
			{
				return null;
			}

			oItem = new TdbGroupByFolder(oSerial.NextVal,
									 oQuery.FieldGetByName("name"),
									  new __Usual(oProject));

			// The parent's id is what the other factories compare with sys_class.parent when
			// LimitToSystemClassification is set.
			oItem.LimitToSystemClassification = FromDBToInt(oQuery.FieldGetByName("sys_class_id"));

			this.PostCreate(oItem);

			return oItem;
		}
	}
}
