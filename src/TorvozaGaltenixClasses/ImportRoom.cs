/*
 * Builds a room that is being stored for the first time. The constructor marks it as new. Each
 * setter queues one more SQL statement with its parameters instead of writing at once. Save then
 * sends the room INSERT followed by every queued statement as one query text. Setters must be
 * called before Save, because Save runs only while the room is new and clears that mark
 * afterwards.
 */
using System;
using Torvoza.Galtenix.Library;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class ImportRoom : Room
	{
		/// <summary>
		/// Semicolon-prefixed statements appended after the room INSERT, each carrying its own ?
		/// placeholders.
		/// </summary>
		protected string cExtraSaveQueries;
		/// <summary>
		/// Parameter values for the queued statements in placeholder order, kept in step with
		/// aExtraReplace.
		/// </summary>
		protected __Array aExtraParams;
		protected __Array aExtraReplace;

		/// <summary>
		/// Passes null and false to the base room, takes the level from nLevelId and starts the
		/// room as new so that Save will insert it.
		/// </summary>
		public ImportRoom(Int32 nId, Project oProject, Int32 nLevelId) :
			base(nId, oProject, null, false)
		{
			cExtraSaveQueries = cExtraSaveQueries ?? "";

			nLevel = nLevelId;
			cExtraSaveQueries = "";
			aExtraParams = new __Array(new __Usual[0]);
			aExtraReplace = new __Array(new __Usual[0]);
			lNew = true;
		}

        /// <summary>
        /// Queues a call that gets the room id as text; nothing runs until Save.
        /// </summary>
        public override void CreateUniqueRFP(params __Usual[] args)
        {
            cExtraSaveQueries = cExtraSaveQueries + "; SELECT create_unique_rfp(?)";
            Library_XSharp.Functions.AAppend(aExtraParams, new __Array(new __Usual[] { nID.ToString() }));
            Library_XSharp.Functions.AAppend(aExtraReplace, new __Array(new __Usual[] { false }));
        }

        public override Boolean Save()
        {
            Boolean result;
            String cQuery = "";
            QueryLegacyResult oQuery;

            // A room that is not new is not inserted again and its queued statements are not sent,
            // yet the call still reports success.
            if (!lNew)
            {
                return true;
            }

            cQuery = "INSERT INTO room(id, level, name, drawing_no, drawing_name, arcitect_no, user_room_no, programmed_sqm, actual_sqm, description, room_note, treatment_circumference, treatment_height) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)";
            // The thirteen values follow the column list order. Queued parameters are merged after
            // them so they line up with the placeholders of the appended statements.
            var queryValues = Library_XSharp.Functions.ArrayMerge(
                new __Array(new __Usual[] {
                    nID,
                    nLevel,
                    cName,
                    cDrawingNumber,
                    cDrawingName,
                    cArcitectNumber,
                    cUserRoomNumber,
                    nProgrammedSqm,
                    nActualSqm,
                    cDescription,
                    cNote,
                    nTreatmentCircumference,
                    nTreatmentHeight
                }), aExtraParams);
            // One flag per value, at the same positions as above. Name, drawing number and name,
            // architect and user room numbers, description and note get true; ids and numbers get
            // false.
            var queryReplacers = Library_XSharp.Functions.ArrayMerge(
                new __Array(new __Usual[] {
                    false, false, true, true, true, true, true, false, false, true, true, false, false
                }), aExtraReplace);
            // The room INSERT and all queued statements go out in a single SQLQuery, and its
            // Success is the result for the whole batch.
            oQuery = new global::SQLQuery(cQuery + cExtraSaveQueries, queryValues, (__Usual)queryReplacers);
            result = oQuery.Success;
            oQuery.Close();
            // Cleared even when the query failed, so a later Save returns true without sending
            // anything.
            lNew = false;
            return result;
        }

        public virtual Boolean SetMeasurment(Int32 nType, __Float nVal)
        {
            // An empty value, which includes zero, queues nothing and still reports success.
            if (XSharp.RT.Functions.Empty(nVal))
            {
                return true;
            }

            cExtraSaveQueries = cExtraSaveQueries + "; INSERT INTO room_measurement (room_id, type, value) VALUES (?,?,?)";
            Library_XSharp.Functions.AAppend(aExtraParams, new __Array(new __Usual[] { nID, nType, nVal }));
            Library_XSharp.Functions.AAppend(aExtraReplace, new __Array(new __Usual[] { false, false, false }));
            return true;
        }

        public override Boolean SetRoomDescription(String cType, String cVal)
        {
            if (XSharp.RT.Functions.Empty(cVal))
            {
                return true;
            }

            // The target table comes from cRoomDescriptionTable; only the values are parameters.
            cExtraSaveQueries = cExtraSaveQueries + "; " + String.Format("INSERT INTO {0} (value, name, room) VALUES (?,?,?)", cRoomDescriptionTable);
            Library_XSharp.Functions.AAppend(aExtraParams, new __Array(new __Usual[] { cVal, cType, nID }));
            Library_XSharp.Functions.AAppend(aExtraReplace, new __Array(new __Usual[] { false, false, false }));
            return true;
        }

        public override Boolean SetSqm(String cType, __Float nVal)
        {
            if (XSharp.RT.Functions.Empty(nVal))
            {
                return true;
            }

            // An UPDATE, so it changes only a room_sqm row that already matches this room and name
            // when the batch runs.
            cExtraSaveQueries = cExtraSaveQueries + "; UPDATE room_sqm SET sqm=? WHERE room=? AND name=?";
            Library_XSharp.Functions.AAppend(aExtraParams, new __Array(new __Usual[] { nVal, nID, cType }));
            Library_XSharp.Functions.AAppend(aExtraReplace, new __Array(new __Usual[] { false, false, false }));
            return true;
        }

        public override Boolean SetZone(String cType, String cName)
        {
            // Both zone type and zone name must be non-empty; otherwise nothing is queued.
            if (XSharp.RT.Functions.Empty(cType) || XSharp.RT.Functions.Empty(cName))
            {
                return true;
            }

            cExtraSaveQueries = cExtraSaveQueries + "; INSERT INTO zone_room_map (room, zone_type, zone) VALUES (?,?,?)";
            Library_XSharp.Functions.AAppend(aExtraParams, new __Array(new __Usual[] { nID, cType, cName }));
            Library_XSharp.Functions.AAppend(aExtraReplace, new __Array(new __Usual[] { false, false, false }));
            return true;
        }
    }
}
