/*
 * A tree folder for one component classification code that lists the files and the components
 * filed under that code in a project. GetFiles passes the folder's classification, together with
 * its system classification, file folder and contract limits, to a file manager.
 * GetSuggestionForTdbItems builds a parameterised SQL query from the same limits and loads each
 * matching row into a TdbComponent. ClassificationId should be set before either call, since both
 * use it as a filter.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Languages;
using Torvoza.Galtenix.Library;
using XSharp;
using VO;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;
using static Languages.Language;
using System.Linq;
using System.ServiceModel;
using System.Security;
using XSharp.RDD;

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbComponentClassificationFolder : TdbCompOrSysClassificationFolder
	{


		public TdbComponentClassificationFolder(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject) : base(nId, cName, oProject)
		{
		}

		#region Private Data
		protected string cClassificationId;
		#endregion

		#region Properties
		public virtual string ClassificationId
		{
			get
			{
				return (cClassificationId);
			}
			set
			{
				string uValue;
				uValue = value;
				this.cClassificationId = uValue;
			}
		}
		#endregion
		/// <summary>
		/// Delegates to GetTdbFilesForMetaDataManager and restricts it to component files. The
		/// limit properties are passed through as they stand when the call is made.
		/// </summary>
		public override __Array GetFiles(params __Usual[] args)
		{
			GetTdbFilesForMetaDataManager getFilesForMetaData = new GetTdbFilesForMetaDataManager(this, oProject);
			getFilesForMetaData.FileTypesToGet = "componentFiles";
			getFilesForMetaData.CompClassification = cClassificationId;
			getFilesForMetaData.SystemClassification = LimitToSystemClassification;
			getFilesForMetaData.FolderId = LimitToFileFolder;
			getFilesForMetaData.ContractNo = LimitToContract;
			return getFilesForMetaData.GetFiles();
		}

		/// <summary>
		/// Returns the project's components with this classification that the current user may
		/// edit, ordered by component number, as loaded TdbComponent objects. A failed query gives
		/// an empty array.
		/// </summary>
		public override __Array GetSuggestionForTdbItems(params __Usual[] args)
		{
			string thisContract = "";
			string sqlFrom = "";
			string sqlWhere = "";
			// Each row holds the component's columns plus names from its room, suppliers,
			// manufacturers, contract and standard component. These are all left joins, so a
			// missing link gives nulls. document_count adds the component's own mapped files to
			// its standard component's files. The full outer join keeps components that have only
			// one kind of file. A component with no files at all gets a null count.
			sqlFrom = " SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text,  std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count " +
				" FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id) " +

				" LEFT JOIN room r ON (r.id=c.room_id)" +
				" LEFT JOIN supplier sup ON sup.supplier_id=c.supplier " +
				"LEFT JOIN supplier m ON m.supplier_id=c.manufacturer " +
				"LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id)" +
				" LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id " +
				"LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier " +
				"LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer " +
				"LEFT JOIN (" +
					"SELECT component_id" +
					" as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count" +
					" FROM (" +
						"SELECT m.component_id AS component_id, count(fileid) AS files FROM tdb_component_file_map m GROUP BY 1" +
					") AS unique_files" +
					" FULL OUTER JOIN (" +
						"SELECT std_comp.id AS component_id, count(fileid) AS files FROM tdb_component std_comp JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) GROUP BY 1" +
					") AS std_files USING (component_id)" +
				 ") AS file_count ON (file_count.item_id = c.id)" +  // all documents

				", tdb_component_classification cl ";
			// The classification table is joined through this WHERE condition. The two
			// placeholders take the project number and the classification id, in that order, as
			// paramsToQuery sets up below.
			sqlWhere = " WHERE (cl.classification=c.classification) " +
				" AND c.project_id = ? AND c.classification = ? AND can_user_edit_in_tdb_contract(c.contract_no, c.project_id) IS TRUE ";

			// Parameters are positional. Each filter appended below must add its value in the same
			// order its ? appears in sqlWhere.
			__Array paramsToQuery = new __Array(oProject.Number, cClassificationId);
			int sysClass;
			SQLQuery oQry;

			__Array theResult = new __Array();
			TdbComponent component;
			thisContract = LimitToContract;

			sysClass = LimitToSystemClassification;
			// A system classification limit above zero joins the system classification table and
			// keeps only components whose system classification has that parent. A limit of zero
			// or less applies no system filter.
			if (sysClass > 0)
			{
				sqlFrom = sqlFrom + ", tdb_system_classification sys_class ";
				sqlWhere = sqlWhere + " AND c.system = sys.id AND sys_class.id=sys.classification_id AND sys_class.parent = ? ";
				AAdd(paramsToQuery, sysClass);
			}
			if (!Empty(thisContract))
			{
				// The text ISNULL selects components with no contract and adds no parameter. Any
				// other non-empty value must equal contract_no. An empty limit applies no contract
				// filter.
				if (thisContract != "ISNULL")
				{
					sqlWhere = sqlWhere + " AND c.contract_no = ? ";
					AAdd(paramsToQuery, thisContract);
				}
				else
				{
					sqlWhere = sqlWhere + " AND c.contract_no IS NULL ";
				}
			}

			oQry = new SQLQuery(sqlFrom + sqlWhere + " ORDER BY c.component_number ", paramsToQuery, false);
			if (!oQry.Success)
			{
				oQry.Close();
				return new __Array();
			}
			while (!oQry.EOF)
			{
				// The component is created from the row's id and then filled from the current row
				// of the open query by Load, so no second query is needed per row.
				component = new TdbComponent((int)oQry.FieldGetByName("id"), oProject);
				if (!component.Load(oQry))
				{
					new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. ").Show();
					// A failed load stops the loop: the components read so far are returned,
					// and oQry is closed after the loop.
					break;
				}
				AAdd(theResult, component);
				oQry.Skip(1);
			}
			oQry.Close();
			return theResult;
		}
	}
}
