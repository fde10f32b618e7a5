/*
 * Builds grouping folders for component classifications and system classifications from one UNION
 * ALL query. Each row carries how many items belong to that classification and how many of them
 * have files. BuildQueryAndParams reads the file folder, contract and system classification limits
 * from oCreateItemsForLI, then fills cQuery and aExtraParams. The parameters must follow the same
 * order as their ? placeholders in the final SQL text. Create turns each row into a component or
 * system classification folder, depending on the type column.
 */
#pragma warning disable 1591
#region DEFINES
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbGetClassificationsFactory : TdbGroupByFolderFactory
	{
		public TdbGetClassificationsFactory(Project oProject, Serial oSerial) : base(oProject, oSerial)
		{
		}

		public override void BuildQueryAndParams(params __Usual[] args)
		{
			string cQuery1 = "";
			string cQuery2 = "";
			string cCombinedQuery1 = "";
			string cCombinedQuery2 = "";
			string cLimitToContract = "";
			int nLimitToSystemClassification = 0;
			// Stays NIL when there is no oCreateItemsForLI, and is passed unchanged to both file
			// count functions.
			__Usual uLimitToFileFolder = default(__Usual);

			if (this.oCreateItemsForLI != null)
			{
				uLimitToFileFolder = this.oCreateItemsForLI.LimitToFileFolder;
				cLimitToContract = this.oCreateItemsForLI.LimitToContract;
				nLimitToSystemClassification = this.oCreateItemsForLI.LimitToSystemClassification;
			}

			cQuery1 = "SELECT cc.classification, " +
				"cc.classification || ' - ' || cc.name as name, " +
				"'comp' as type, " +
				"0 as classification_id, " +
				" count(file_count.item_id) as counts_with_file, " +
				"count(*) as counts " +
				"FROM tdb_component_classification cc " +
				"JOIN tdb_component comp " +
				"USING (classification)" +
				"JOIN tdb_system sys " +
				"ON (comp.system = sys.id) ";

			cCombinedQuery1 = " WHERE sys.project_id = ? ";

			this.aExtraParams = new __Array(new __Usual[0]);
			// The first SELECT's WHERE parameters are collected separately because the file count
			// JOIN, with its own two placeholders, is appended to cQuery1 later but still appears
			// before the WHERE text.
			__Array aCombinedParams1 = new __Array(new __Usual[0]);

			AAdd(aCombinedParams1, this.oProject.Number);
			if (this.lLimitToOnlyDocumentedFolders)
			{
				// file_count is the alias of the LEFT JOIN added below; the join text ends up
				// before this condition because cQuery1 precedes cCombinedQuery1.
				cCombinedQuery1 += " AND file_count.file_count > 0 ";
			}

			if (nLimitToSystemClassification > 0)
			{
				// This join has no placeholder, so adding it before the file count join does not
				// change the parameter order.
				cQuery1 += " JOIN tdb_system_classification sys_class ON (sys_class.id=sys.classification_id) ";
				cCombinedQuery1 += " AND sys_class.parent = ? ";
				AAdd(aCombinedParams1, nLimitToSystemClassification);
			}

			cQuery1 += " LEFT JOIN tdb_component_file_count(?, ?) file_count ON (file_count.item_id = comp.id) ";
			AAdd(this.aExtraParams, this.oProject.Number);
			AAdd(this.aExtraParams, uLimitToFileFolder);

			if (!Empty(cLimitToContract))
			{
				// "ISNULL" is a sentinel meaning "no contract"; TdbGetContractsFactory produces it
				// as contract_no for items without one.
				if (cLimitToContract != "ISNULL")
				{
					cCombinedQuery1 += " AND comp.contract_no = ? ";
					AAdd(aCombinedParams1, cLimitToContract);
				}
				else
				{
					cCombinedQuery1 += " AND comp.contract_no IS NULL ";
				}
			}

			// Groups by the four leading columns. count(*) counts every component of a
			// classification, while count(file_count.item_id) counts only those matched by the
			// file count join.
			cCombinedQuery1 = cQuery1 + cCombinedQuery1 + "GROUP BY 1,2,3,4 ";

			// Final order for the first SELECT: the two file count parameters, then project, then
			// optional system classification, then optional contract.
			AAppend(this.aExtraParams, aCombinedParams1);

			// The second column has no alias; in a UNION the column names come from the first
			// SELECT, so it is still read as "name".
			cQuery2 = "SELECT sys_class.system_number AS classification, " +
				"sys_class.system_number || ' - ' || sys_class.name, " +
				"'sys' as type, " +
				" sys.classification_id as classification_id, " +
				"count(file_count.item_id) as counts_with_file, " +
				"count(*) as counts " +
				"FROM tdb_system sys " +
				"JOIN tdb_system_classification sys_class " +
				"ON (sys_class.id = sys.classification_id) " +
				"LEFT JOIN tdb_system_file_count(?, ?) file_count " +
				"ON (file_count.item_id = sys.id) ";

			cCombinedQuery2 = " WHERE sys.project_id = ? ";

			// Here the file count parameters come first because the LEFT JOIN is already inside
			// cQuery2, ahead of the WHERE placeholders.
			AAdd(this.aExtraParams, this.oProject.Number);
			AAdd(this.aExtraParams, uLimitToFileFolder);

			AAdd(this.aExtraParams, this.oProject.Number);

			if (this.lLimitToOnlyDocumentedFolders)
			{
				cCombinedQuery2 += " AND file_count.file_count > 0 ";
			}

			if (nLimitToSystemClassification > 0)
			{
				cCombinedQuery2 += " AND sys_class.parent = ? ";
				AAdd(this.aExtraParams, nLimitToSystemClassification);
			}

			if (!Empty(cLimitToContract))
			{
				if (cLimitToContract != "ISNULL")
				{
					cCombinedQuery2 += " AND sys.contract_no = ? ";
					AAdd(this.aExtraParams, cLimitToContract);
				}
				else
				{
					cCombinedQuery2 += " AND sys.contract_no IS NULL ";
				}
			}

			cCombinedQuery2 = cQuery2 + cCombinedQuery2 + "GROUP BY 1,2,3,4 ";

			// UNION ALL keeps every row of both parts, and ORDER BY 1, 2 sorts the combined result
			// by classification code, then label.
			this.cQuery = cCombinedQuery1 + " UNION ALL " + cCombinedQuery2 + " ORDER BY 1, 2 ";
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			TdbCompOrSysClassificationFolder oItem;
			int nCountsWithFile, nCounts;
			string cName = "";

			if (oQuery == null)
			{
				return null;
			}

			nCountsWithFile = FromDBToInt(oQuery.FieldGetByName("counts_with_file"));
			nCounts = FromDBToInt(oQuery.FieldGetByName("counts"));

			// Without the documented-only limit, the label shows files over total; for example, 3
			// of 7 gives "<name> 3/7".
			if (this.lLimitToOnlyDocumentedFolders)
			{
				cName = (string)oQuery.FieldGetByName("name");
			}
			else
			{
				cName = (string)(
					oQuery.FieldGetByName("name") +
					" " +
					AsString(nCountsWithFile) +
					"/" +
					AsString(nCounts));
			}

			if (oQuery.FieldGetByName("type") == "comp")
			{
				// Folder ids come from oSerial, not from the database, because these are grouping
				// nodes with no row of their own.
				TdbComponentClassificationFolder oCompItem = new TdbComponentClassificationFolder(oSerial.NextVal,
					cName,
					new __Usual(oProject));

				oCompItem.ClassificationId = FromDBToString(oQuery.FieldGetByName("classification"));
				oItem = oCompItem;
			}
			else
			{
				TdbSystemClassificationFolder oSysItem = new TdbSystemClassificationFolder(oSerial.NextVal,
					cName,
					new __Usual(oProject));

				oSysItem.ClassificationId = FromDBToInt(oQuery.FieldGetByName("classification_id"));
				oItem = oSysItem;
			}

			oItem.NoComponents = nCounts;
			oItem.NoComponentsWithFiles = nCountsWithFile;

			this.PostCreate(oItem);
			return oItem;
		}
	}
}
