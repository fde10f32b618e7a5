/*
 * Models numeric measurements of a room as editable records. The base class keeps one value per
 * room and type, and Save picks an INSERT, UPDATE or DELETE on room_measurement from the new,
 * changed and deleted flags. The subclasses pass type 0 and override Save to write the value back
 * to a property or the sqm entry of the Room, so they never touch room_measurement.
 */
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// The Roommeasurement class.
    /// </summary>
    public class Roommeasurement : DBRecord
    {
        /// <summary>
        /// A measurement of a room: its type (the id), name and value. No stored row holds a zero, so a
        /// zero value is a measurement not stored yet.
        /// </summary>
        public Roommeasurement(int nType, string cName, __Float nValue, Room oRoom) : base(nType, oRoom.Project)
        {
        	// A null name becomes an empty string.
        	this.cName = cName ?? "";
        	this.nValue = nValue;
        	this.oRoom = oRoom;
        	// A measurement created with a value is treated as stored; one created with zero is
        	// inserted once it gets a nonzero value.
        	this.lNew = nValue == 0;
        }

        protected Room oRoom;
        protected __Float nValue;

        public override bool Editable
        {
            get
            {
                // A RoomRights value above 1 or a marked room makes the measurement read-only,
                // whatever lEditable says.
                if ((int)oProject.User.RoomRights > 1 || oRoom.IsMarked)
                {
                    return false;
                }
                return lEditable;
            }
        }

        public virtual __Float Value
        {
            get
            {
                // Returns the value formatted to two decimals; the stored nValue keeps its full
                // precision.
                return FloatFormat(nValue, -1, 2);
            }
            set
            {
                __Float nValue = value;
                // Only a real change sets lHasChanged, so assigning the same value leaves Save
                // with nothing to do.
                if (nValue != this.nValue)
                {
                    lHasChanged = true;
                    this.nValue = nValue;
                }
            }
        }

        public override bool Load(SQLQuery oQuery)
        {
            // Nothing is read here; the value comes from the constructor.
            return false;
        }

        public override bool Save()
        {
            SQLQuery oSqlQuery;

            // Don't save 0-values
            if (lNew && nValue != 0)
            {
                oSqlQuery = new SQLQuery("INSERT INTO room_measurement (room_id, type, value) VALUES (?,?,?)", new __Array(new __Usual[] { oRoom.ID, nID, nValue }), false);
            }
            else if (lDeleted || (lHasChanged && nValue == 0))
            {
                oSqlQuery = new SQLQuery("DELETE FROM room_measurement WHERE room_id=? AND type=?", new __Array(new __Usual[] { oRoom.ID, nID }), false);
            }
            else if (lHasChanged)
            {
                oSqlQuery = new SQLQuery("UPDATE room_measurement SET value=? WHERE room_id=? AND type=?", new __Array(new __Usual[] { nValue, oRoom.ID, nID }), false);
            }
            else
            {
                return true;
            }

            // The flags are cleared only on success, so after a failure a later Save issues the
            // same statement again.
            if (oSqlQuery.Success)
            {
                lHasChanged = false;
                lDeleted = false;
                lNew = false;
                return true;
            }
            return false;
        }
    }

    public class RoommeasurementActualSqm : Roommeasurement
    {
        /// <summary>The room's own value, shown as a measurement.</summary>
        public RoommeasurementActualSqm(Room oRoom) : base(0, Languages.Language.GetLang("LANG_ACTUAL_SQM"), oRoom.ActualSqm, oRoom)
        {
        }

        public override bool Save()
        {
            // The value goes to the room's own property; nothing is written to room_measurement
            // here.
            oRoom.ActualSqm = nValue;
            return true;
        }
    }

    public class RoommeasurementCircumference : Roommeasurement
    {
        /// <summary>The room's own value, shown as a measurement.</summary>
        public RoommeasurementCircumference(Room oRoom) : base(0, Languages.Language.GetLang("LANG_CIRCUMFERENCE"), oRoom.TreatmentCircumference, oRoom)
        {
        }

        public override bool Save()
        {
            oRoom.TreatmentCircumference = nValue;
            return true;
        }
    }

    public class RoommeasurementHeight : Roommeasurement
    {
        /// <summary>The room's own value, shown as a measurement.</summary>
        public RoommeasurementHeight(Room oRoom) : base(0, Languages.Language.GetLang("LANG_TREATMENT_HEIGHT"), oRoom.TreatmentHeight, oRoom)
        {
        }

        public override bool Save()
        {
            oRoom.TreatmentHeight = nValue;
            return true;
        }
    }

    public class RoommeasurementProgrammedSqm : Roommeasurement
    {
        /// <summary>The room's programmed area, under the given label.</summary>
        public RoommeasurementProgrammedSqm(string cName, Room oRoom) : base(0, cName, oRoom.ProgrammedSqm, oRoom)
        {
        }

        public override bool Save()
        {
            oRoom.ProgrammedSqm = nValue;
            return true;
        }
    }

    public class RoommeasurementSqm : Roommeasurement
    {
        /// <summary>The programmed area of the room for one sqm type (the name).</summary>
        public RoommeasurementSqm(__Usual cType, Room oRoom) : base(0, (string)cType, oRoom.GetSqm((string)cType), oRoom)
        {
        }

        public override string Name
        {
            get
            {
                // The shown name is the localized label followed by the sqm type.
                return Languages.Language.GetLang("LANG_PROG_SQM") + " " + cName;
            }
        }

        public override bool Save()
        {
            // cName holds the sqm type given to the constructor, so it serves as the key for
            // SetSqm.
            oRoom.SetSqm(cName, nValue);
            return true;
        }
    }
}
