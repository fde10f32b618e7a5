/*
 * Imports one cell into a room's area of the type held in cType. An empty (NIL) cell counts as 0
 * and numeric text is parsed to a number. The area is written through SetSqm only when it differs
 * from GetSqm, and a successful write marks the logger's current row affected.
 */
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class RoomCustomAreaImportAttribute : ImportAttribute
	{
		/// <summary>
		/// Area type key passed unchanged to both GetSqm and SetSqm.
		/// </summary>
		protected string cType = "";

		public RoomCustomAreaImportAttribute(string cName, string cType, Project oProject)
			: base(cName, oProject)
		{
			this.cType = cType;
		}

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			Room oRoom;
			oRoom = (Room)oItem;
			// Turning NIL into 0 means an empty cell is imported as zero area rather than rejected
			// as non-numeric.
			if (uValue == __Usual._NIL)
			{
				uValue = 0;
			}
			if (IsString(uValue) && IsStringNumeric((string)uValue))
			{
				uValue = double.Parse((string)uValue);
			}
			if (IsNumeric(uValue))
			{
				__Float nSqmDB = oRoom.GetSqm(cType);
				__Float nUValue = (__Float)uValue;

				// A negative value is logged against the column and fails the row. A non-numeric
				// value is logged and fails the row too.
				if (nUValue < 0)
				{
					oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_FIELD_MUST_BE_POSITIVE") + ": " + AsString(nUValue));
					return false;
				}
				// When the cell equals the stored area (for example 25 and 25), nothing is
				// written, the row stays unmarked, and the method still returns true.
				if (nSqmDB != nUValue)
				{
					if (!oRoom.SetSqm(cType, (__Float)uValue))
					{
						return false;
					}

					oLogger.CurrentRowAffected = true;
				}
			}
			else
			{
				oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_ISNOTNUMERIC") + ": " + AsString(uValue));
				return false;
			}
			return true;
		}
	}
}
