/*
 * Builds one grouping folder per contract number used by the project's components or systems, plus
 * one for items with no contract. The query is a component SELECT joined by UNION to a system
 * SELECT. Parameters are added in the order of their placeholders: the "not set" label, optional
 * file count arguments, the project number, and an optional system classification, repeated for
 * each part. Create stores each row's contract_no as the folder's LimitToContract.
 */
#pragma warning disable 1591
#region DEFINES
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using Languages;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbGetContractsFactory : TdbGroupByFolderFactory
	{
		public TdbGetContractsFactory(Project oProject, Serial oSerial) : base(oProject, oSerial)
		{
		}

		public override void BuildQueryAndParams(params __Usual[] args)
		{
			string cQuery1 = "";
			string cQuery2 = "";
			int LimitToSystemClassification = 0;
			int LimitToFileFolder = 0;

			if (this.oCreateItemsForLI != null)
			{
				LimitToFileFolder = this.oCreateItemsForLI.LimitToFileFolder;
				LimitToSystemClassification = this.oCreateItemsForLI.LimitToSystemClassification;
			}

			// Rows with no contract get the localized "not set" label as name and the sentinel
			// 'ISNULL' as contract_no. A contract number with no contract record gives a name like
			// "<no> - ".
			cQuery1 = "SELECT COALESCE(comp.contract_no || ' - ' || COALESCE(contract.name,''), ?) as name, COALESCE(comp.contract_no, 'ISNULL') as contract_no " +
						 "FROM tdb_component comp " +
						 "LEFT JOIN tdb_contract contract " +
						 "ON (contract.no = comp.contract_no) ";

			cQuery2 = " WHERE comp.project_id = ? ";

			// The label comes first because the first placeholder is in the SELECT list, ahead of
			// those in the FROM and WHERE parts.
			this.aExtraParams = new __Array(new __Usual[] { Language.GetLang("LANG_NOT_SET") });

			if (this.lLimitToOnlyDocumentedFolders)
			{
				// This is an inner join, so when it applies only components with a file count row
				// are kept.
				cQuery1 += " JOIN tdb_component_file_count(?, ?) file_count";
				cQuery1 += " ON (file_count.item_id = comp.id) ";

				AAdd(this.aExtraParams, this.oProject.Number);
				// LimitToFileFolder is 0 when there is no oCreateItemsForLI.
				AAdd(this.aExtraParams, LimitToFileFolder);
			}

			AAdd(this.aExtraParams, this.oProject.Number);

			if (LimitToSystemClassification > 0)
			{
				cQuery1 += " JOIN tdb_system sys ON (comp.system = sys.id) " +
						   " JOIN tdb_system_classification sys_class ON (sys_class.id=sys.classification_id) ";
				cQuery2 += " AND sys_class.parent = ? ";
				AAdd(this.aExtraParams, LimitToSystemClassification);
			}

			// Plain UNION drops (name, contract_no) rows that appear in both parts, so a contract
			// used by both components and systems yields one folder.
			this.cQuery = cQuery1 + cQuery2 + " GROUP BY comp.contract_no, contract.name UNION ";

			cQuery1 = " SELECT COALESCE(sys.contract_no || ' - ' || COALESCE(contract.name,''), ?) as name, COALESCE(sys.contract_no, 'ISNULL') as contract_no " +
						 "FROM tdb_system sys " +
						 "LEFT JOIN tdb_contract contract " +
						 "ON (contract.no = sys.contract_no) ";

			cQuery2 = " WHERE sys.project_id = ? ";

			// The label for the system part, since its first placeholder is again in the SELECT
			// list.
			AAdd(this.aExtraParams, Language.GetLang("LANG_NOT_SET"));


			if (this.lLimitToOnlyDocumentedFolders)
			{
				cQuery1 += " JOIN tdb_system_file_count(?, ?) file_count";
				cQuery1 += " ON (file_count.item_id = sys.id) ";

				AAdd(this.aExtraParams, this.oProject.Number);
				AAdd(this.aExtraParams, LimitToFileFolder);

			}

			AAdd(this.aExtraParams, this.oProject.Number);

			if (LimitToSystemClassification > 0)
			{
				cQuery1 += " JOIN tdb_system_classification sys_class ON (sys_class.id=sys.classification_id) ";
				cQuery2 += " AND sys_class.parent = ? ";
				AAdd(this.aExtraParams, LimitToSystemClassification);
			}

			// ORDER BY sorts the whole union by contract_no, so the 'ISNULL' entry is sorted as an
			// ordinary string.
			this.cQuery = this.cQuery + cQuery1 + cQuery2 + " GROUP BY sys.contract_no, contract.name ORDER BY contract_no ";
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

			oItem.LimitToContract = FromDBToString(oQuery.FieldGetByName("contract_no"));

			this.PostCreate(oItem);

			return oItem;
		}
	}
}
