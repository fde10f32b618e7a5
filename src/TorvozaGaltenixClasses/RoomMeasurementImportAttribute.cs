/*
 * Imports a numeric cell into the room measurement whose type id is nType. NIL becomes 0 and
 * numeric text is parsed. ImportRoom items receive the value through SetMeasurment. Other rooms
 * load their Roommeasurement, assign the value and save only when HasChanged is set, marking the
 * row affected after a successful save.
 */
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public partial class RoomMeasurementImportAttribute : ImportAttribute
	{
		/// <summary>Imports the room measurement of type nType (id of room_measurement_type).</summary>
		public RoomMeasurementImportAttribute(__Usual cName, __Usual nType, Project oProject) : base(Library_XSharp.Functions.FromDBToString(cName), oProject)
		{
			// The type arrives as a usual and is reduced to an int with FromDBToInt, so
			// database-shaped values are accepted.
			this.nType = Library_XSharp.Functions.FromDBToInt(nType);
		}

		protected int nType;

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			Room oRoom;
			Roommeasurement oRoommeasurement;
			bool lResult;
			oRoom = (Room)oItem;
			lResult = true;
			if (uValue == __Usual._NIL)
			{
				uValue = 0;
			}
			if (IsString(uValue) && IsStringNumeric((string)uValue))
			{
				uValue = double.Parse((string)uValue);
			}
			// A non-numeric value is logged and the import of this value fails.
			if (!IsNumeric(uValue))
			{
				oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_ISNOTNUMERIC") + ": " + AsString(uValue));
				return false;
			}

			// On the ImportRoom path the value is neither compared nor saved, the row is not
			// marked affected, and lResult stays true.
			if (IsInstanceOf(oItem, (string)h._importroom))
			{
				((ImportRoom)oItem).SetMeasurment(nType, (__Float)uValue);
			}
			else
			{
				oRoommeasurement = oRoom.GetMeasurement(nType);

				DebugOutput(oRoommeasurement);

				// A room without a measurement of this type fails the import with only debug
				// output; no column error is logged.
				if (Empty(oRoommeasurement))
				{
					DebugOutput("ERROR: unable to get measurement for type: ", nType);
					return false;
				}

				oRoommeasurement.Value = (__Float)uValue;

				// The save is skipped when assigning left the measurement unchanged, so unchanged
				// rows are not counted as affected.
				if (oRoommeasurement.HasChanged)
				{
					lResult = oRoommeasurement.Save();
					if (lResult)
					{
						oLogger.CurrentRowAffected = true;
					}
				}
			}

			return lResult;
		}
	}
}
