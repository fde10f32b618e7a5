/*
 * Loads the systems of one classification within a project and creates components under a system.
 * Query joins each system with its classification number, room, contract, manufacturer, supplier
 * and document count, and Create leaves the conversion of each row to TdbManager. The placeholders
 * are the project id, then the classification id, then an ILIKE pattern when SystemFilter is true.
 */
#pragma warning disable 1591
using XSharp;
using RT = XSharp.RT.Functions;
using Lib = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class TdbSystemLevelItemFactory : LevelItemFactory
	{
		protected bool lFilter = false;

		public override string Query
		{
			get
			{
				string cQuery = "";

				// editable comes from a database function of contract number and project.
				// Manufacturer and supplier both join the supplier table under different aliases.
				// document_count is NULL for systems that have no mapped files.
				cQuery = "SELECT t.*, cl.system_number as classification_number, r.room_func_no, r.name AS room_name, r.description AS room_description, r.arcitect_no, r.user_room_no, can_user_edit_in_tdb_contract(t.contract_no, t.project_id) AS editable, contr.no || ' - ' "
					+ "|| contr.name as contract_text, m.name::text AS manufacturer_name, m.organization_no::text AS manufacturer_org_no, sup.name::text AS supplier_name, sup.organization_no::text AS supplier_org_no, file_count.file_count AS document_count "
					+ " FROM tdb_system t "
					+ "JOIN tdb_system_classification cl ON (t.classification_id=cl.id)  "
					+ "LEFT JOIN room r ON (r.id=t.room_id) "
					+ "LEFT JOIN tdb_contract contr ON (contr.no = t.contract_no AND contr.project_id = t.project_id) "
					+ "LEFT JOIN supplier sup ON sup.supplier_id=t.supplier "
					+ "LEFT JOIN supplier m ON m.supplier_id=t.manufacturer "
					+ "LEFT JOIN (SELECT system_id as item_id, count(fileid) as file_count FROM tdb_system_file_map sys_file GROUP BY 1) AS file_count ON (file_count.item_id = t.id) "
					+ " WHERE t.project_id=? "
					+ " AND classification_id=? ";

				if (lFilter)
				{
					cQuery += " AND t.system_number ILIKE ?";
				}

				cQuery += " ORDER BY t.classification_id, t.system_number";

				return cQuery;
			}
		}

		public virtual bool SystemFilter
		{
			set
			{
				lFilter = value;
			}
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			if (oQuery == null)
			{
				return null;
			}

			return ((TdbManager)oProject.TdbManager).CreateSystem(oQuery);
		}

		public virtual TdbComponent CreateChildComponent(TdbSystem oParent, Project oProject, TdbComponentClassificationRecord oClassification, string cName)
		{
			// A missing parent or classification is logged and returns null, and nothing is saved.
			if (oParent == null)
			{
				Lib.DebugOutput("ERROR: parent is empty - not creating component");
				return null;
			}

			TdbComponent oComponent;
			TdbSystem oSystem = oParent;

			if (oClassification == null)
			{
				__Usual uClassification = oClassification;
				Lib.DebugOutput("ERROR - classification is not TdbComponentClassificationRecord", uClassification);
				return null;
			}

			// Id 0 makes a new component. It takes the system's responsibility, a contract number
			// resolved through TdbManager, and the system's room.
			oComponent = new TdbComponent(0, oProject);

			oComponent.System = oSystem;
			oComponent.ClassificationRec = oClassification;

			oComponent.Name = cName;

			oComponent.Responsibility = oSystem.Responsibility;

			TdbManager oTdbManager = (TdbManager)oProject.TdbManager;
			oComponent.ContractNo = oTdbManager.GetContractNo(oSystem.ContractNo);
			oComponent.Editable = true;

			// A room is attached only when the system has a room id. It is a new Room object with
			// the system's room function and architect numbers copied in.
			if (!RT.Empty(oSystem.RoomId))
			{
				Room oRoom = new Room(oSystem.RoomId, oProject, null, false);

				oRoom.RoomFunctionNumber = oSystem.RoomFuncNo;
				oRoom.ArcitectNumber = oSystem.RoomArchitectNumber;

				oComponent.Room = oRoom;
			}

			// If the save fails, null is returned and the unsaved component is dropped.
			if (oComponent.Save())
			{
				return oComponent;
			}
			return null;
		}
	}
}
