/*
 * Shows a function program diagram as a read-only picture. The image bytes are read from the
 * diagram table by id. Save and Delete report success without touching the database, and Editable
 * is false.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class FunctionProgramDiagramPicture : DBItemPicture
	{
		public override bool Editable
		{
			get
			{
				return false;
			}
		}
		public FunctionProgramDiagramPicture(Project oProject, int nID, string cTime, string cUser, string cNote, int nPosition) : base(oProject, (__Usual)nID, cTime, cUser, cNote, nPosition)
		{
			this.oProject = oProject;
			// An empty id leaves the fields as the base constructor set them.
			if (!Empty(nID))
			{
				uID = (__Usual)nID;
				this.cUser = cUser;
				this.cTime = cTime;
				this.cNote = cNote;
			}
		}

		public override bool Save()
		{
			return true;
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public override bool Delete(params __Usual[] aAlias)
		{
			return true;
		}

		protected override byte[] GetBytesFromDb()
		{
			byte[] sFile = null;
			if (!Empty(uID))
			{
				var queryLegacyResult = new SQLQuery("SELECT image FROM diagram WHERE id=?", new __Array(new __Usual[] { uID }));
				if (queryLegacyResult.Success && !queryLegacyResult.EOF)
				{
					// Only the first column of the first row is used, and when no row is found the
					// result stays null.
					sFile = (byte[])__Usual.ToObject(queryLegacyResult.FieldGet(1));
				}
				queryLegacyResult.Close();
			}
			return sFile;
		}
	}
}
