/*
 * Represents the project itself as the root of the room level tree. It takes its name and number
 * from the project and offers a menu to add a level of the first level type or delete all levels.
 * It cannot be loaded from a row or saved. Its other methods run project-wide queries keyed by the
 * project number and wrap each row in an object: element notes, project files, and images, with
 * the project's diagrams appended when no group element filter is given. Remove deletes the
 * top-level levels through a database function after a permission check and a confirmation.
 */
using System;
using System.Linq;
using Domain;
using Domain.DynGui;
using Languages;
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class RoomLevelTopItem: AbstractRoomLevel
	{
		public override string ChildType
		{
			// The child type is the first of the room manager's level names, lowercased; with no
			// names defined it is an empty string.
			get {
				__Array aNames;
				aNames = (__Array)IVarGet(oProject.RoomManager, "LevelNames");
				if (ALen(aNames) > 0)
				{
					return Lower((string)aNames[0]);
				}
				return "";
			}
		}
		
		public override __Array ContextMenuAIDs
		{
			// Each menu entry is an array of command id, caption and enabled flag. With no level
			// names the menu is empty and an information box is shown, so reading this property
			// can open a dialog.
			get {
				__Array aAIDS;
				aAIDS = new __Array(new __Usual[0]);
				
				__Array aNames;
				aNames = (__Array)IVarGet(oProject.RoomManager, "LevelNames");
				if (ALen(aNames) > 0)
				{
					// For example, with "Floor" as the first level name the caption is the
					// LANG_NEW text followed by " floor".
					AAdd(aAIDS, new __Array(new __Usual[] { 1032, Language.GetLang( "LANG_NEW" ) + " " + Lower((string)aNames[0]), true }));
					AAdd(aAIDS, new __Array(new __Usual[] { 1352, Language.GetLang( "LANG_DELETE_ALL" ), true }));
				}
				else
				{
					InformationBox(Language.GetLang("LANG_NO_LEVELS_DEFINED"), Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
				}
				
				return aAIDS;
			}
		}
		
		public override string Label
		{
			get {
				return cName;
			}
		}
		
		public override string Name
		{
			get {
				return oProject.Name;
			}
		}
		
		public override DBItemPicture NewImageObject
		{
			get {
				return new FunctionProgramProjectPicture(oProject,
									0 ,
									"",
									"",
									"",
									0,
									"",
									"",
									"" );
			}
		}
		
		public virtual string Number
		{
			get {
				return oProject.Number;
			}
		}

		public override string StrId
		{
			get {
				return "RoomRootItem" + oProject.Number;
			}
		}

		public override string TypeText
		{
			get {
				return Language.GetLang("LANG_PROJECT");
			}
		}



///////////////////////////////////////////////////////////////////////
		public RoomLevelTopItem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
		{
			// The root always uses the fixed colour #FFFFFFFF.
			cColor = "#FFFFFFFF";
		}
		
		public override bool Load(SQLQuery oQuery)
		{
			// The root has no row of its own, so loading reports failure; Save likewise returns
			// false.
			return false;
		}

		public override bool Save()
		{
			return false;
		}

		public sealed override __Array GetAllFunctionProgramElementNotes()
		{
			string cSQL;
			__Array cSyntax;
			SQLQuery oQuery;
			__Array aRV;
			
			// Notes are ordered by flag, group and element number, so they come back grouped in
			// that order.
			cSQL = "SELECT * FROM function_program_project_element_note WHERE project_no = ? ORDER BY flag_no, group_no, group_element_no";
			
			cSyntax = new __Array(new __Usual[] { oProject.Number });
			oQuery = new SQLQuery(cSQL, cSyntax, false);

			// A failed query yields an empty array here, whereas GetFiles and GetImages return
			// null on failure, so callers must handle both.
			if (!oQuery.Success)
			{
				oQuery.Close();
				return new __Array(new __Usual[0]);
			}
			
			aRV = new __Array(new __Usual[0]);
			
			while (!oQuery.EOF)
			{
				FunctionProgramProjectElementNote oFunctionProgramProjectElementNote;
				
				oFunctionProgramProjectElementNote = new FunctionProgramProjectElementNote(
					oQuery.FieldGetIntByName("id"),
					oProject,
					oQuery.FieldGetStringByName("flag_no"),
					oQuery.FieldGetStringByName("group_no"),
					oQuery.FieldGetStringByName("group_element_no"));
			
				// The note is built from its key fields, then Load fills in the rest from the
				// current row before Skip moves on.
				oFunctionProgramProjectElementNote.Load(oQuery);

				AAdd( aRV, oFunctionProgramProjectElementNote );
				
				oQuery.Skip(1);
			}
			oQuery.Close();
				
			return aRV;
		}

		public override __Array GetFiles(params __Usual[] args)
		{
			//Get server info at first
			FileServiceManager oFileServiceManager;
			oFileServiceManager = oProject.FileServiceManager;
			
			__Array aRV;
			aRV = new __Array(new __Usual[0]);
			
			string cSQL;
			
			// The left join on users keeps files whose uploader has no users row; the filter uses
			// this item's Number, which is the project number.
			cSQL = "SELECT * FROM project_file JOIN project_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE project_id = ? ORDER BY document_name";

			__Array cSyntax;
			cSyntax = new __Array(new __Usual[] { Number });
			
			SQLQuery oQuery;
			
			oQuery = new SQLQuery(cSQL, cSyntax, false);
				
			if (!oQuery.Success)
			{
				oQuery.Close();
				return null;
			}
			
			while (!oQuery.EOF)
			{
				ProjectFile oFi;
				
				// Each file gets this root as its owner and shares the project's file service
				// manager, as NewFile also does for new files.
				oFi = new ProjectFile(oQuery.FieldGetIntByName("fileid"), this, oProject);
				oFi.Load(oQuery);
				oFi.FileServiceManager = oFileServiceManager;
				AAdd( aRV, oFi );
				
				oQuery.Skip(1);
			}
			
			oQuery.Close();
			
			return aRV;
		}

		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager oFileServiceManager;
			oFileServiceManager = oProject.FileServiceManager;
			
			ProjectFile oPF;
			oPF = new ProjectFile(0, this, oProject);
			oPF.FileServiceManager = oFileServiceManager;
		
			return oPF;
		}

		public sealed override FunctionProgramElementNote NewFunctionProgramElementNote(GroupElementCache oNoteForGEC)
		{
			// Without a group element cache there is no flag, group or element number to key the
			// note, so an error is logged and null is returned.
			if (Empty(oNoteForGEC))
			{
				DebugOutput("ERROR - Unable to create note for empty group element cache!");
				return null;
			}
			
			return new FunctionProgramProjectElementNote(0, oProject,
			oNoteForGEC.Group.Flag.FlagNo, oNoteForGEC.Group.GroupNo, oNoteForGEC.GroupElementNo);
		}

		public override bool Remove()
		{
			// Deletion needs full admin rights and a confirmed yes; otherwise, or when the query
			// fails, the result is false.
			if (oProject.User.AdmRights == PermissionLevel.FullAccess && YesNoBox( Language.GetLang("LANG_DELETE"), Language.GetLang("LANG_DELETE_ALL_LEVELS"), null ))
			{
				string cSQL;
				// Only levels without a parent are selected, and each one's id is passed to
				// delete_room_level.
				cSQL = "SELECT delete_room_level(id) FROM room_function_structure WHERE project_id=? AND parent IS NULL";
				
				__Array cSyntax;
				cSyntax = new __Array(new __Usual[] { oProject.Number });
		
				SQLQuery oQuery;
		
				oQuery = new SQLQuery(cSQL, cSyntax, false);
			
				if (oQuery.Success)
				{
					oQuery.Close();
					return true;
				}
				oQuery.Close();
			}

			return false;
		}
			
		protected sealed override __Array GetImages(bool lAssignedToGroupElement, GroupElementCache oLimitToGroupElementCache)
		{
			string cSQL;
			SQLQuery oQuery;
			
			__Array aRV;
			aRV = new __Array(new __Usual[0]);
			
			__Array aSyntax;
			aSyntax = new __Array(new __Usual[] { oProject.Number });
			
			// GetImagesQuery builds the select on the project image table from the project filter,
			// the assignment flag and the optional group element limit.
			cSQL = GetImagesQuery("function_program_project_image", "project_no = ? ", aSyntax, lAssignedToGroupElement, oLimitToGroupElementCache);
			
			oQuery = new SQLQuery(cSQL, aSyntax, false);
			
			if (!oQuery.Success)
			{
				oQuery.Close();
				return null;
			}
			
			while (!oQuery.EOF)
			{
				FunctionProgramProjectPicture oFunctionProgramProjectPicture;
				
				oFunctionProgramProjectPicture = new FunctionProgramProjectPicture(oProject,
				oQuery.FieldGetIntByName("id"),
				FormatDateTimeString( oQuery.FieldGetDateTimeByName("time") ),
				oQuery.FieldGetStringByName("full_name"),
				oQuery.FieldGetStringByName("note"),
				oQuery.FieldGetIntByName("position"),
				oQuery.FieldGetStringByName("flag_no"),
				oQuery.FieldGetStringByName("group_no"),
				oQuery.FieldGetStringByName("group_element_no"));
				
				AAdd( aRV, oFunctionProgramProjectPicture );
				
				oQuery.Skip(1);
			}
			
			oQuery.Close();
			

			// Diagrams are tied to the project rather than to a group element, so they are added
			// only when no element limit is given.
			if (oLimitToGroupElementCache == null)
			{
				//Results: (1) Function program diagrams assigned to the project
				
				cSQL = "SELECT id, name, description FROM diagram WHERE project_id=?";
				
				__Array cSyntax;
				cSyntax = new __Array(new __Usual[] { oProject.Number });
				
				oQuery = new SQLQuery(cSQL, cSyntax, false);
				
				if (!oQuery.Success)
				{
					oQuery.Close();
					return null;
				}
				
				string cDescriptionText;
				
				while (!oQuery.EOF)
				{
					cDescriptionText = oQuery.FieldGetStringByName("description");
					// An empty description stays empty; otherwise the name is prefixed, so name
					// "Main" with description "Hall" gives "Main - Hall".
					if (Empty(cDescriptionText))
					{
						cDescriptionText = "";
					}
					else
					{
						cDescriptionText = oQuery.FieldGetStringByName("name") + " - " + cDescriptionText;
					}
					
					FunctionProgramDiagramPicture oFunctionProgramDiagramPicture;
					
					// Diagrams carry no timestamp in this query, so the default DateTime is
					// formatted instead.
					oFunctionProgramDiagramPicture = new FunctionProgramDiagramPicture(oProject,
					oQuery.FieldGetIntByName("id"),
					FormatDateTimeString(default(DateTime)),
					"",
					cDescriptionText,
					0 );
					
					AAdd( aRV, oFunctionProgramDiagramPicture );
					
					oQuery.Skip(1);
				}
				
				oQuery.Close();
			}
			return aRV;
		}
    }
	
}
