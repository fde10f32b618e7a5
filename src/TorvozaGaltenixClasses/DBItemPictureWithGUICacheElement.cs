/*
 * Stores a picture together with the flag, group and group element numbers of a GUI cache element,
 * so that the image row is tied to one cached element. The three numbers come from the constructor
 * or from a GroupElementCache, are joined in CacheElementNo, and are written as extra columns when
 * _SaveImage inserts the row. Subclasses supply the table name and the item column.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	public class DBItemPictureWithGUICacheElement : DBItemPicture
	{
		public DBItemPictureWithGUICacheElement(Project oProject, XSharp.__Usual uID, string cTime, string cUser, string cNote, int nPosition, string cFlagNo, string cGroupNo, string cGroupElementNo)
			: base(oProject, uID, cTime, cUser, cNote, nPosition)
		{
			// Null arguments are stored as empty strings.
			this.cFlagNo = cFlagNo ?? "";
			this.cGroupNo = cGroupNo ?? "";
			this.cGroupElementNo = cGroupElementNo ?? "";
		}

		protected string cFlagNo;

		protected string cGroupNo;

		protected string cGroupElementNo;

		public virtual string CacheElementNo
		{
			get
			{
				// The parts are joined with no separator, so "F1", "G2" and "E3" give "F1G2E3".
				return cFlagNo + cGroupNo + cGroupElementNo;
			}
		}

		public virtual GroupElementCache GroupElementCache
		{
			set
			{
				var groupElementCache = value;
				// An empty cache clears all three numbers instead of keeping the previous
				// element's numbers.
				if (Empty(groupElementCache))
				{
					cFlagNo = (cGroupNo = (cGroupElementNo = ""));
					return;
				}
				cFlagNo = groupElementCache.Group.Flag.FlagNo;
				cGroupNo = groupElementCache.Group.GroupNo;
				cGroupElementNo = groupElementCache.GroupElementNo;
			}
		}

		public override bool _SaveImage(byte[] oFile, __Usual uItemID)
		{
			// The new row's id is taken from the "<table>_id_seq" sequence before the insert and
			// kept in uID.
			var queryLegacyResult = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { _cTable + "_id_seq" }));
			if (!queryLegacyResult.Success)
			{
				queryLegacyResult.Close();
				return false;
			}
			uID = queryLegacyResult.FieldGet(1);
			queryLegacyResult.Close();
			var oQueryParams = new __Array(new __Usual[] { uID, uItemID, (__Usual)oFile, nPosition, cNote, cFlagNo, cGroupNo, cGroupElementNo });
			// These entries line up one-to-one with oQueryParams, and the three true entries match
			// flag_no, group_no and group_element_no.
			var oQueryParamsNull = new __Array(new __Usual[] { false, false, false, false, false, true, true, true });
			queryLegacyResult = new SQLQuery("INSERT INTO " + _cTable + " (" + "id" + "," + _cItemAtt + ", " + _cImageAtt + ", " + "position" + ", " + "note" + ", flag_no, group_no, group_element_no) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", oQueryParams, oQueryParamsNull);
			if (!queryLegacyResult.Success)
			{
				queryLegacyResult.Close();
				return false;
			}
			queryLegacyResult.Close();
			return true;
		}
	}
}
