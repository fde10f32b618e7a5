/*
 * A standard component: the definition that project components refer to through
 * standard_component_id. It holds a name, description, manufacturer, supplier, product name and
 * alternative number. It loads itself from tdb_standard_component and is saved through Save
 * according to the new, deleted and changed flags. SQL queries read its classifications and the
 * components that use it. Copy chains Save, CopySpesificationFrom and a classification insert to
 * duplicate it. CopySpesificationFromComponent and MoveFilesFromComponent carry data and file
 * links over from a project component.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Languages;
using Torvoza.Galtenix.Library;
using XSharp;
using VO;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using System.Security;
using XSharp.RDD;

namespace Torvoza.Galtenix.Classes
{
	public class TdbStandardComponent : TdbAbstractComponent
	{
		#region Properties

		/// <summary>
		/// Runs a query on every read and returns new TdbStandardComponentClassification objects
		/// ordered by classification code. The join to tdb_component_classification supplies the
		/// name, examples and synonyms that Load reads. A failed query gives an empty array. A row
		/// that fails to load shows an error box and stops the loop, returning the items read so
		/// far.
		/// </summary>
		public virtual __Array Classifications
		{
			get
			{
				SQLQuery oQry;
				TdbStandardComponentClassification stdClassificationItem;
				__Array fetchedClassifications = new __Array();

				oQry = new SQLQuery("SELECT * FROM tdb_standard_component_classification JOIN tdb_component_classification USING (classification) WHERE standard_component =? ORDER BY classification", new __Array(nID), false);

				if (!oQry.Success)
				{
					oQry.Close();
					return new __Array();
				}
				while (!oQry.EOF)
				{
					stdClassificationItem = new TdbStandardComponentClassification((int)oQry.FieldGetByName("standard_component"), oProject);
					if (!stdClassificationItem.Load(oQry))
					{
						new ErrorBox(__Usual._NIL, "ERROR: Unable to load std component classification. TdbStandardComponent:Classifications").Show();
						break;
					}
					XSharp.RT.Functions.AAdd(fetchedClassifications, stdClassificationItem);
					oQry.Skip(1);
				}
				return fetchedClassifications;
			}
		}

		/// <summary>
		/// Runs on every read and fetches the components whose standard_component_id is this one.
		/// It uses the same joined columns and document count as the classification folder's
		/// component query, ordered by component number. Unlike that query, it applies no project,
		/// contract or edit-rights filter.
		/// </summary>
		public override __Array Occurrences
		{
			get
			{
				SQLQuery oQry;
				TdbComponent occurrence;

				__Array fetchedOccurrences = new __Array();

				oQry = new SQLQuery(@" SELECT c.*, cl.name AS classification_name, sys.location, sup.name AS supplier_name, sup.organization_no AS supplier_org_no, m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, contr.no || ' - ' || contr.name as contract_text,  std.name AS std_name, std_man.name::text AS std_manufacturer_name, std_man.organization_no::text AS std_manufacturer_org_no, std_sup.name::text AS std_supplier_name, std_sup.organization_no::text AS std_supplier_org_no, std.product_name AS std_product_name, std.alternative_no AS std_alternative_no, file_count.file_count AS document_count " +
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
				 ", tdb_component_classification cl " +
				 " WHERE (cl.classification=c.classification) " +
				 " AND c.standard_component_id =? ORDER BY c.component_number", new __Array(ID), false);

				if (!oQry.Success)
				{
					oQry.Close();
					return new __Array();
				}
				while (!oQry.EOF)
				{
					occurrence = new TdbComponent((int)oQry.FieldGetByName("id"), oProject);
					if (!occurrence.Load(oQry))
					{
						new ErrorBox(__Usual._NIL, "ERROR: Unable to load component. TdbStandardComponent:Occurrences").Show();
						break;
					}
					XSharp.RT.Functions.AAdd(fetchedOccurrences, occurrence);
					oQry.Skip(1);
				}
				return fetchedOccurrences;
			}
		}
		/// <summary>
		/// Creates and saves a new standard component with the same fields, then copies the
		/// specification data and classification links onto it. It returns null if that first save
		/// fails.
		/// </summary>
		public override DBRecord Copy(params __Usual[] args)
		{
			TdbStandardComponent copy;
			copy = new TdbStandardComponent(0, oProject);
			copy.Name = cName;
			copy.Description = cDescription;
			copy.ManufacturerName = cManufacturerName;
			copy.ManufacturerId = nManufacturerId;
			copy.SupplierName = cSupplierName;
			copy.SupplierId = nSupplierId;
			copy.ProductName = cProductName;
			copy.AlternativeNo = cAlternativeNo;
			copy.HasChanged = true;
			copy.Editable = true;

			if (!copy.Save())
			{
				return null;
			}
			// Both follow-up steps need copy.ID, so they run only after Save has assigned it.
			// Their results are not checked, so the copy is returned even if either step fails.
			copy.CopySpesificationFrom(this.nID);
			// One INSERT ... SELECT duplicates every classification link of this component onto
			// the copy. The first parameter is the copy's id and the second is the source's id.
			new SQLQuery("INSERT INTO tdb_standard_component_classification (standard_component, classification) SELECT ?, classification FROM tdb_standard_component_classification WHERE standard_component = ?", new __Array(copy.ID, this.ID), false).Close();
			return (copy);
		}
		/// <summary>
		/// Copies the specification from standard component nFromId into this one through the
		/// database function tdb_copy_standard_component_spesification, taking the source id first
		/// and the target id second. An empty id gives false. Copying from itself shows a notice
		/// and returns true without a query.
		/// </summary>
		public virtual bool CopySpesificationFrom(int nFromId)
		{
			if (Empty(nFromId))
			{
				DebugOutput("ERROR: Unable to copy spec from empty id");
				return false;
			}
			if (nFromId == nID)
			{
				new InfoBox(__Usual._NIL, Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_UNABLE_TO_COPY_SPESIFICATION_FROM_SELF")).Show(3);
				return true;
			}
			SQLQuery oQry;
			oQry = new SQLQuery("SELECT tdb_copy_standard_component_spesification(?,?)", new __Array(nFromId, nID), false);
			bool success = oQry.Success;
			oQry.Close();
			return success;
		}
		public virtual bool CopySpesificationFromComponent(TdbComponent oComp)
		{
			if ((Empty(nID)) || (Empty(oComp)))
			{
				DebugOutput("ERROR: empty comp or id: ", oComp, nID);
				return false;
			}
			SQLQuery oQry;
			// Adds one row for each row that tdb_component_data returns for the given component,
			// with the id switched to this standard component's id. Existing rows on this side are
			// not removed first.
			oQry = new SQLQuery("INSERT INTO tdb_data_standard_component(standard_component_id, field_no, group_element_no, group_no, flag_no, text_data, numeric_data, logical_data) SELECT ?, dFrom.field_no, dFrom.group_element_no, dFrom.group_no, dFrom.flag_no, dFrom.text_data, dFrom.numeric_data, dFrom.logical_data FROM tdb_component_data(?) dFrom", new __Array(nID, oComp.ID), false);
			bool success = oQry.Success;
			oQry.Close();
			return success;
		}
		/// <summary>
		/// Files are listed through a manager built for standard components, with TdbItem set to
		/// this object.
		/// </summary>
		public override __Array GetFiles(params __Usual[] args)
		{
			return (new GetTdbFilesForStandardComponentManager(this, oProject) { TdbItem = this }).GetFiles();
		}
		#endregion
		public TdbStandardComponent(int nId, Project oProject) : base(nId, oProject)
		{
		}

		/// <summary>
		/// With no query given, Load fetches this component's row by ID, including supplier and
		/// manufacturer names, and closes that query itself. A passed-in query is left open for the
		/// caller. A missing row is not an error: the base fields stay unloaded, but true is still
		/// returned.
		/// </summary>
		public override bool Load(SQLQuery oQuery)
		{
			bool createdQry = false;
			if (Empty(oQuery))
			{
				oQuery = new SQLQuery(@" SELECT c.*, sup.name AS supplier_name, m.name AS manufacturer_name, sup.organization_no AS supplier_org_no, m.organization_no AS manufacturer_org_no " +
				 " FROM tdb_standard_component c " +
				 "LEFT JOIN supplier sup ON sup.supplier_id=c.supplier " +
				 "LEFT JOIN supplier m ON m.supplier_id=c.manufacturer " +
				 " WHERE TRUE " +
				 " AND c.id = ? ", new __Array(ID), false);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				createdQry = true;
			}

			if (!oQuery.EOF)
			{
				base.Load(oQuery);
			}

			// Edit rights come from the user's TdbRights level. A level of 2 or below may edit,
			// for example 1. A higher level, for example 3, may not.
			if ((int)oProject.User.TdbRights <= 2)
			{
				lEditable = true;
			}
			else
			{
				lEditable = false;
			}
			if (createdQry)
			{
				oQuery.Close();
			}
			// Load clears the changed flag so that freshly read values are not saved as edits.
			lHasChanged = false;
			return true;
		}

		/// <summary>
		/// Copies the component's file links onto this standard component and deletes them from the
		/// component only if that insert succeeds. The two statements run separately, so a failed
		/// delete returns false and leaves the links on both sides.
		/// </summary>
		public virtual bool MoveFilesFromComponent(TdbComponent oComp)
		{
			if ((Empty(nID)) || (Empty(oComp)))
			{
				DebugOutput("ERROR: empty comp or id: ", oComp, nID);
				return false;
			}
			SQLQuery oQry;
			oQry = new SQLQuery("INSERT INTO tdb_standard_component_file_map(fileid, component_id) SELECT dFrom.fileid, ? FROM tdb_component_file_map dFrom WHERE dFrom.component_id = ?", new __Array(this.nID, oComp.ID), false);
			bool success = oQry.Success;
			oQry.Close();
			if (success)
			{
				oQry = new SQLQuery("DELETE FROM tdb_component_file_map WHERE component_id =? ", new __Array(oComp.ID), false);
				success = oQry.Success;
				oQry.Close();
			}
			return success;
		}

		/// <summary>
		/// Returns an unsaved file record with id 0, tied to this standard component and to the
		/// project's file service manager.
		/// </summary>
		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager fileService = oProject.FileServiceManager;

			TdbFileStandardComponent newFile = new TdbFileStandardComponent(0, this, oProject);
			newFile.FileServiceManager = fileService;
			return newFile;
		}

		/// <summary>
		/// Logs the unknown member name through DebugOutput and returns an empty string instead of
		/// raising an error.
		/// </summary>
		public virtual __Usual NoIvarGet(params __Usual[] args)
		{
			__Usual sSym;
			sSym = (args == null || args.Length < 1) ? __Usual._NIL : args[0];
			DebugOutput("ERROR - NoIvarGet", sSym, this);
			return "";
		}

		/// <summary>
		/// Only one branch runs per call, checked in this order: new, deleted, changed. An
		/// unchanged record returns true without any query.
		/// </summary>
		public override bool Save()
		{
			SQLQuery oQry;
			if (lNew)
			{
				// The id is taken from tdb_standard_component_id_seq before the insert, so the
				// object knows its id right away. Copy relies on this to link the copy's data.
				oQry = new SQLQuery("SELECT nextval(?)", new __Array("tdb_standard_component_id_seq"));
				if (!oQry.Success)
				{
					oQry.Close();
					return false;
				}
				nID = FromDBToInt(oQry.FieldGet(1));
				oQry.Close();

				oQry = new SQLQuery("INSERT INTO tdb_standard_component (id, name, description, manufacturer, supplier, product_name, alternative_no) VALUES (?,?,?,?,?,?,?)",
					new __Array(nID, cName, cDescription, nManufacturerId, nSupplierId, cProductName, cAlternativeNo), new __Array(false, true, true, true, true, true, true));
				if (!oQry.Success)
				{
					oQry.Close();
					return false;
				}
				lNew = false;
				oQry.Close();
				return true;
			}
			else if (lDeleted)
			{
				// For a deleted record, only its tdb_standard_component row is removed here.
				oQry = new SQLQuery("DELETE FROM tdb_standard_component WHERE id = ?", new __Array(this.nID), false);
				if (!oQry.Success)
				{
					oQry.Close();
					return false;
				}
				oQry.Close();
				return true;
			}
			else if (lHasChanged)
			{
				oQry = new SQLQuery("UPDATE tdb_standard_component SET name=?, description=?, manufacturer=?, supplier=?, product_name=?, alternative_no=? WHERE id = ?",
					new __Array(cName, cDescription, nManufacturerId, nSupplierId, cProductName, cAlternativeNo, nID), new __Array(true, true, true, true, true, true, false));
				if (!oQry.Success)
				{
					oQry.Close();
					return false;
				}
				oQry.Close();

				// The changed flag is cleared only after a successful update, so calling Save
				// again after a failed update retries it.
				lHasChanged = false;
			}
			return true;
		}
	}
}
