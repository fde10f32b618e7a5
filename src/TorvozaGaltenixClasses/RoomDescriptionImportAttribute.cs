/*
 * Converts a cell with FromExcelToString and stores it as the room description of type cType. It
 * writes only when StrEquals reports a difference from the current description. A successful write
 * marks the logger row affected; a failed write returns false.
 */
using XSharp;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public partial class RoomDescriptionImportAttribute : ImportAttribute
	{
		/// <summary>Imports the room description of type cType.</summary>
		public RoomDescriptionImportAttribute(string cName, string cType, Project oProject) : base(cName, oProject)
		{
			// A null type becomes an empty string, so the description getter and setter always
			// receive a string key.
			this.cType = cType ?? "";
		}

		protected string cType;

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			string cValue = "";
			bool lResult;
			AbstractRoom oRoom = (AbstractRoom)oItem;

			string cCurrentDescriptionValue = oRoom.GetRoomDescription(cType);

			cValue = FromExcelToString(uValue);

			lResult = true;

			if (!StrEquals(cCurrentDescriptionValue, cValue))
			{
				lResult = oRoom.SetRoomDescription(cType, cValue);

				if (lResult)
				{
					oLogger.CurrentRowAffected = true;
				}
			}

			return lResult;
		}
	}
}
