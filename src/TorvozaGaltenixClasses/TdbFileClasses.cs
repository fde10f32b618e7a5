using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>A TDB document of a component, linked by tdb_component_file_map.</summary>
	public class TdbFileComponent : TdbFileRecord
	{
		public TdbFileComponent(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("tdb_file", "tdb_component_file_map", "component_id");
		}
	}

	/// <summary>A TDB document of a standard component (product), linked by tdb_standard_component_file_map.</summary>
	public class TdbFileStandardComponent : TdbFileRecord
	{
		public TdbFileStandardComponent(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("tdb_file", "tdb_standard_component_file_map", "component_id");
		}
	}

	/// <summary>A TDB document of a system, linked by tdb_system_file_map.</summary>
	public class TdbSystemFile : TdbFileRecord
	{
		public TdbSystemFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("tdb_file", "tdb_system_file_map", "system_id");
		}

		public TdbSystemFile(__Usual[] args) : this(args[0], args[1], args[2])
		{
		}
	}

	/// <summary>A TDB document put into a folder of the document tree; saving links it to that folder.</summary>
	public class TdbFolderFile : TdbFileRecord
	{
		public TdbFolderFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("tdb_file", "tdb_folder_file_map", "folder_id");
			if (this.oItem is TdbFolder)
			{
				Folders = new __Array(new __Usual[] { this.oItem });
			}
		}
	}

	/// <summary>
	/// Lists the TDB documents of one item (TdbItem) or of a selection (the meta data manager). Each
	/// row of the query is a tdb_file row with the user's right to edit it in its contract
	/// (editable) and the contract's number and text, as TdbFileRecord.Load reads it.
	/// </summary>
	public abstract class GetTdbFilesManager
	{
		protected const string SelectFiles = "SELECT t.*, u.*, can_user_edit_in_tdb_contract(t.contract_no, ?) AS editable, contr.no AS contract_no, contr.no || ' - ' || contr.name AS contract_text FROM tdb_file t LEFT JOIN users u ON (t.uploaded_by=u.username) LEFT JOIN tdb_contract contr ON (t.contract_no=contr.no AND t.project_id=contr.project_id) ";

		protected DBItem oTdbItem;
		protected Project oProject;

		protected GetTdbFilesManager(__Usual oItem, __Usual oProject)
		{
			this.oTdbItem = __Usual.ToObject(oItem) as DBItem;
			this.oProject = (Project)__Usual.ToObject(oProject);
		}

		/// <summary>The item the documents are shown under (the owner of each record).</summary>
		public virtual DBItem TdbItem
		{
			get { return oTdbItem; }
			set { oTdbItem = value; }
		}

		/// <summary>The query after SelectFiles and its parameters after the project number.</summary>
		protected abstract string GetQuery(__Array aParams);

		/// <summary>The documents, ordered by name; an empty array when the query fails.</summary>
		public virtual __Array GetFiles()
		{
			__Array aParams = new __Array(new __Usual[] { oProject.Number });
			string cQuery = SelectFiles + GetQuery(aParams) + " ORDER BY t.document_name";
			__Array aFiles = new __Array();
			SQLQuery oQuery = new SQLQuery(cQuery, aParams, false);
			if (!oQuery.Success)
			{
				oQuery.Close();
				return aFiles;
			}
			while (!oQuery.EOF)
			{
				TdbFileRecord oFile = new TdbFileRecord(oQuery.FieldGetByName("fileid"), new __Usual(oTdbItem), oProject);
				oFile.FileServiceManager = oProject.FileServiceManager;
				if (oFile.Load(oQuery))
				{
					AAdd(aFiles, oFile);
				}
				oQuery.Skip(1);
			}
			oQuery.Close();
			return aFiles;
		}
	}

	/// <summary>The documents of a component and those of the standard component it is made from.</summary>
	public class GetTdbFilesForComponentManager : GetTdbFilesManager
	{
		public GetTdbFilesForComponentManager(__Usual oItem, __Usual oProject) : base(oItem, oProject)
		{
		}

		protected override string GetQuery(__Array aParams)
		{
			AAdd(aParams, oTdbItem.ID);
			AAdd(aParams, oTdbItem.ID);
			return "WHERE t.fileid IN (SELECT fileid FROM tdb_component_file_map WHERE component_id = ? " +
				"UNION SELECT m.fileid FROM tdb_standard_component_file_map m JOIN tdb_component c ON (c.standard_component_id = m.component_id) WHERE c.id = ?)";
		}
	}

	public class GetTdbFilesForStandardComponentManager : GetTdbFilesManager
	{
		public GetTdbFilesForStandardComponentManager(__Usual oItem, __Usual oProject) : base(oItem, oProject)
		{
		}

		protected override string GetQuery(__Array aParams)
		{
			AAdd(aParams, oTdbItem.ID);
			return "WHERE t.fileid IN (SELECT fileid FROM tdb_standard_component_file_map WHERE component_id = ?)";
		}
	}

	public class GetTdbFilesForSystemManager : GetTdbFilesManager
	{
		public GetTdbFilesForSystemManager(__Usual oItem, __Usual oProject) : base(oItem, oProject)
		{
		}

		public GetTdbFilesForSystemManager(__Usual[] args) : this(args[0], args[1])
		{
		}

		protected override string GetQuery(__Array aParams)
		{
			AAdd(aParams, oTdbItem.ID);
			return "WHERE t.fileid IN (SELECT fileid FROM tdb_system_file_map WHERE system_id = ?)";
		}
	}

	public class GetTdbFilesForFolderManager : GetTdbFilesManager
	{
		public GetTdbFilesForFolderManager(__Usual oItem, __Usual oProject) : base(oItem, oProject)
		{
		}

		protected override string GetQuery(__Array aParams)
		{
			AAdd(aParams, oTdbItem.ID);
			return "WHERE t.fileid IN (SELECT fileid FROM tdb_folder_file_map WHERE folder_id = ?)";
		}
	}

	/// <summary>
	/// The documents a grouping node of the document tree shows: those the server function
	/// tdb_get_file_records_from_meta(project, file types, component classification, folder,
	/// contract, system classification) selects. File types are "allFiles", "componentFiles" or
	/// "systemFiles"; an empty or 0 limit means none, and contract "ISNULL" means no contract.
	/// </summary>
	public class GetTdbFilesForMetaDataManager : GetTdbFilesManager
	{
		public GetTdbFilesForMetaDataManager(__Usual oItem, __Usual oProject) : base(oItem, oProject)
		{
			FileTypesToGet = "allFiles";
			CompClassification = "";
			ContractNo = "";
		}

		public virtual string FileTypesToGet { get; set; }

		public virtual string CompClassification { get; set; }

		public virtual int SystemClassification { get; set; }

		public virtual int FolderId { get; set; }

		public virtual string ContractNo { get; set; }

		protected override string GetQuery(__Array aParams)
		{
			AAdd(aParams, oProject.Number);
			AAdd(aParams, FileTypesToGet);
			AAdd(aParams, CompClassification ?? "");
			AAdd(aParams, FolderId);
			AAdd(aParams, ContractNo ?? "");
			AAdd(aParams, SystemClassification);
			return "WHERE t.fileid IN (SELECT fileid FROM tdb_get_file_records_from_meta(?, ?, ?, ?, ?, ?))";
		}
	}

	/// <summary>A system classification node of the document tree (grouping by type).</summary>
	public partial class TdbSystemClassificationFolder : TdbCompOrSysClassificationFolder
	{
		protected int nClassificationId;

		public TdbSystemClassificationFolder(__Usual nId, __Usual cName, __Usual oProject) : base(nId, cName, oProject)
		{
		}

		public virtual int ClassificationId
		{
			get { return nClassificationId; }
			set { nClassificationId = value; }
		}

		/// <summary>The system documents within the node's limits.</summary>
		public override __Array GetFiles(params __Usual[] args)
		{
			GetTdbFilesForMetaDataManager getFilesForMetaData = new GetTdbFilesForMetaDataManager(this, oProject);
			getFilesForMetaData.FileTypesToGet = "systemFiles";
			getFilesForMetaData.SystemClassification = LimitToSystemClassification;
			getFilesForMetaData.FolderId = LimitToFileFolder;
			getFilesForMetaData.ContractNo = LimitToContract;
			return getFilesForMetaData.GetFiles();
		}
	}
}
