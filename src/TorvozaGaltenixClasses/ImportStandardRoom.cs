/*
 * Imports a standard room by queuing zone and room-description inserts as extra SQL text and
 * parameters, then sending them with the room's own insert as one batched statement when Save
 * runs. SetZone and SetRoomDescription must be called before Save, because Save only queries while
 * lNew is true and then clears it.
 */
using System.Linq;
using System.Windows.Forms;
using XSharp;
using XSharp.RT;
using Core = XSharp.Core;
using Vulcan = XSharp;
namespace Torvoza.Galtenix.Classes
{
	/// <summary>Class used for importing new standard rooms from old GALTENIX to GALTENIX 2.
	/// Import is done via a import function adding zones and room descriptions AFTER standard room is saved</summary>
	/// <seealso cref="StandardRoom"/>
	/// <seealso cref="StandardRoomWindow"/>
	public class ImportStandardRoom : StandardRoom
	{
		protected  string cExtraSaveQueries;
		protected  XSharp.__Array aExtraParams;
		protected  XSharp.__Array aExtraReplace;

		public ImportStandardRoom(int nID, Project oProject) : base(nID, oProject, false)
		{
			cExtraSaveQueries = cExtraSaveQueries ?? "";
			cExtraSaveQueries = "";
			aExtraParams      = new XSharp.__Array(new XSharp.__Usual[0]);
			aExtraReplace     = new XSharp.__Array(new XSharp.__Usual[0]);
			// Marks the room as unsaved so the first Save performs the insert.
			lNew              = true;
		}
		public override bool Save()
		{
			// Once saved, later Save calls report success without touching the database.
			if (lNew == false)
			{
				return true;
			}
			bool lSQLSuccess;
			XSharp.__Array aParamsInput;
			XSharp.__Array aReplaceInput;
			aParamsInput  = new XSharp.__Array(new XSharp.__Usual[] { nID, cName, cDescription, cRoomFunctionNumber, nProgrammedSqm, cNote });
			aReplaceInput = new XSharp.__Array(new XSharp.__Usual[] { false, true, true, true, false, true });
			// The queued statements follow the VALUES clause, and their parameters are merged
			// after the room's six, so placeholders and values line up in the order the Set calls
			// were made.
			SQLQuery oQuery = new SQLQuery("INSERT INTO standard_room (id, name, description, room_func_no, programmed_sqm, room_note) " +
				"VALUES (?,?,?,?,?,?)" + cExtraSaveQueries,
				Library_XSharp.Functions.ArrayMerge(aParamsInput, aExtraParams), Library_XSharp.Functions.ArrayMerge(aReplaceInput, aExtraReplace));
			
			lSQLSuccess = oQuery.Success;
			oQuery.Close();
			
			lNew = false;
			
			return lSQLSuccess;
		}
		public override bool SetZone(string cType, string cName)
		{
			// Missing type or zone queues nothing but still reports success.
			if (XSharp.RT.Functions.Empty(cType) || XSharp.RT.Functions.Empty(cName))
			{
				return true;
			}
			
			cExtraSaveQueries += "; INSERT INTO zone_std_room_map (room, zone_type, zone) VALUES (?,?,?)";
			
			// Values follow the column order room, zone_type, zone.
			Library_XSharp.Functions.AAppend(aExtraParams, new XSharp.__Array(new XSharp.__Usual[] { nID, cType, cName }));
			Library_XSharp.Functions.AAppend(aExtraReplace, new XSharp.__Array(new XSharp.__Usual[] { false, false, false }));
			return true;
		}
		public override bool SetRoomDescription(string cType, string cVal)
		{
			if (XSharp.RT.Functions.Empty(cVal))
			{
				return true;
			}
			
			// The table name comes from cRoomDescriptionTable and is placed in the SQL text; only
			// the values are passed as parameters.
			cExtraSaveQueries += "; " + string.Format("INSERT INTO {0} (value, name, room) VALUES (?,?,?)", cRoomDescriptionTable);
			
			Library_XSharp.Functions.AAppend(aExtraParams, new XSharp.__Array(new XSharp.__Usual[] { cVal, cType, nID }));
			Library_XSharp.Functions.AAppend(aExtraReplace, new XSharp.__Array(new XSharp.__Usual[] { false, false, false }));
			return true;
		}
	}
}
