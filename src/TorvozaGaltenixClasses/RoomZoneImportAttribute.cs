/*
 * Checks a cell's zone name against aZoneOptions and assigns it to the room's zone of type
 * cZoneTypeName. An unknown non-empty name is logged as a column error, nothing is written, and
 * the import still succeeds. ImportRoom items get SetZone directly; other rooms are written only
 * when their stored zone differs, and success marks the row affected.
 */
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class RoomZoneImportAttribute : AbstractRoomZoneImportAttribute
	{
		private string cZoneTypeName = "";

		public RoomZoneImportAttribute(string cZoneTypeName, string cLabel, Project oProject, __Array aZoneOptions)
			: base(cLabel, oProject, aZoneOptions)
		{
			this.cZoneTypeName = cZoneTypeName;
		}

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			bool lResult;
			string cValue = "";
			Room oRoom = (Room)oItem;

			cValue = FromExcelToString(uValue);

			lResult = true;

			// AScan returns 0 when there is no match. An empty cell skips this check and is
			// assigned as an empty zone name.
			if (AScan(aZoneOptions, cValue) == 0 && !Empty(cValue))
			{
				oLogger.LogErrCol(this, StringMergeArray(Languages.Language.GetLang("LANG_IS_NOT_VALID_OPTION"),
						new __Array(new __Usual[] { "'" + cValue + "'",
						_OptionsAsString(aZoneOptions) })));

				return true; //only a warning
			}

			if (IsInstanceOf(oItem, (string)h._importroom))
			{
				((ImportRoom)oItem).SetZone(cZoneTypeName, cValue);
			}
			else if (!StrEquals(oRoom.GetZone(cZoneTypeName), cValue))
			{
				lResult = oRoom.SetZone(cZoneTypeName, cValue);

				if (lResult)
				{
					oLogger.CurrentRowAffected = true;
				}
			}

			return lResult;
		}
	}
}
