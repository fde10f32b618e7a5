/*
 * Stores pictures as image bytes in the table named by _cTable, one row per picture, linked to an
 * item through the _cItemAtt column. A new picture reaches _SaveImage either as a JPEG-encoded
 * Bitmap through InsertBitmap or as a downsized file through InsertImage. _SaveImage takes the row
 * id from the sequence _cTable + "_id_seq" and then inserts the row. The Bitmap property and
 * GetImage read the bytes once and cache them, and UpdateImage overwrites them. Note and Position
 * setters flag a change, and Save writes only those two columns back. _cTable and _cItemAtt start
 * empty, so they must hold a table and column name before any query runs.
 */
using System;
using Torvoza.Galtenix.Library;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;
using XSharp;
using XSharp.Internal;
using Languages;
using VO;
using static XSharp.Core.Functions;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Description of DBItemPicture.
	/// </summary>
	public class DBItemPicture
	{
		protected Project oProject;
		/// <summary>
		/// Stays NIL until the constructor gets a non-empty ID or _SaveImage assigns one; while
		/// empty, GetBytesFromDb skips the query and returns null.
		/// </summary>
		protected __Usual uID = __Usual._NIL;
		protected string cTime = "";
		protected string cUser = "";
		protected string cNote = "";
		protected int nPosition;

		protected string _cTable = "";
		protected string _cItemAtt = "";
		protected string _cImageAtt = "image";

		protected bool lHasChanged;

		/// <summary>
		/// The flag is set even when no bytes were found, so a missing image is not queried again
		/// on each read.
		/// </summary>
		private bool lImageDataLoaded = false;
		private Byte[] aImageData;

		protected bool lEditable = true;
		/// <summary>
		/// Fallback maximum size passed to the preference lookup in InsertImage when no
		/// ExportImageSize preference is stored.
		/// </summary>
		protected int nMaxHeight = 800;

		public virtual bool Editable
		{
			get { return lEditable; }
			set { var lEnabled = value; lEditable = lEnabled; }
		}

		public virtual System.Drawing.Bitmap Bitmap
		{
			get
			{
				return this.GetBitmap();
			}
		}

		public virtual string Note
		{
			get{
				return cNote;
			}
			set
			{
				var cNewNote = value;
				// Only a real change sets the flag, so assigning the same text leaves Save without
				// an UPDATE to run.
				if (!Library_XSharp.Functions.StrEquals(cNewNote, cNote))
				{
					this.cNote = cNewNote;
					this.lHasChanged = true;
				}
			}
		}

		public virtual int Position
		{
			get{
				return nPosition;
			}
			set
			{
				var nNewPos = value;
				if (nNewPos!=this.nPosition)
				{
					this.nPosition = nNewPos;
					this.lHasChanged = true;
				}
			}
		}

		public virtual string Time
		{
			get{
				return cTime;
			}
		}

		public virtual string User
		{
			get{
				return cUser;
			}
		}

        public DBItemPicture(Project oProject, __Usual uID, string cTime, string cUser, string cNote, int nPosition)
        {
            this.oProject = oProject;
            // With an empty ID none of the other arguments are kept, and the fields keep their
            // defaults: empty strings and position 0.
            if (!XSharp.RT.Functions.Empty(uID))
            {
                this.uID = uID;
                this.cUser = cUser;
                this.cTime = cTime;
                this.cNote = cNote;
                this.nPosition = nPosition;
            }
        }


		public virtual bool InsertBitmap(System.Drawing.Bitmap oBitmap, __Usual uItemID)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();

			// Stored bytes are always JPEG here, whatever format the bitmap came from.
			oBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

			ms.Position=0;				// we have to rewind the stream
			Int32 size = (int) ms.Length;
			Byte[] buffer = new Byte[size];
			ms.Read(buffer,0,size);

			ms.Close();

			return this._SaveImage(buffer,uItemID);
		}

		public virtual __Usual _GetItemId(DBItem oItem)
		{
			return (__Usual) oItem.ID;
		}

		public virtual bool _SaveImage(Byte[] oFile, __Usual uItemID)
		{

			// The id is taken from the sequence before the insert so that uID is known without
			// reading anything back from the INSERT.
			SQLQuery oUseThis = new SQLQuery("SELECT nextval(?)", new __Array { _cTable + "_id_seq" }, false);
			if (!oUseThis.Success)
			{
				oUseThis.Close();
				return false;
			}
			// uID holds the new number from here on, even if the following INSERT fails.
			this.uID = oUseThis.FieldGet(1);
			oUseThis.Close();

			// Table and column names are concatenated into the SQL, while all five values go in as
			// parameters.
			var query = "INSERT INTO " + _cTable + " (id," + _cItemAtt + ", " + _cImageAtt + ", position, note) VALUES (?, ?, ?, ?, ?)";

			oUseThis = new SQLQuery(query, new __Array { uID, uItemID, oFile, nPosition, cNote }, false);
			if (!oUseThis.Success)
			{
				oUseThis.Close();
				return false;
			}
			oUseThis.Close();
			return true;
		}

		[ClipperCallingConvention(new string[] { })]
		public virtual bool Delete (params __Usual[] args)
		{
			// Deletes the single row with uID; any arguments passed are ignored.
			SQLQuery query = new SQLQuery("DELETE FROM " + _cTable + " WHERE id=? ", new __Array { uID }, false);
			bool lSuccess = query.Success;
			query.Close();
			return lSuccess;
		}

		protected virtual byte[] GetBytesFromDb()
		{
			byte[] aBitmap = null;
			if(!XSharp.RT.Functions.Empty(this.uID))
			{
				SQLQuery query = new SQLQuery("SELECT " + this._cImageAtt + " FROM " + this._cTable + " WHERE id=?",
				                              new __Array { this.uID }, false);
				// When there is no matching row, null is returned, which GetBitmap treats as
				// having no image.
				if (query.Success && !query.EOF)
				{
					aBitmap = (byte[]) __Usual.ToObject(query.FieldGet(1));
				}
				query.Close();
			}
			return aBitmap;
		}

		private System.Drawing.Bitmap GetBitmap()
		{
			if (!this.lImageDataLoaded)
			{
				this.aImageData = this.GetBytesFromDb();
				this.lImageDataLoaded = true;
			}

			if (this.aImageData == null)
				return null;

			MemoryStream MyMemoryStream = new MemoryStream(this.aImageData.Length);
			MyMemoryStream.Write(this.aImageData, 0, this.aImageData.Length);

			Bitmap newBitmap = null, returnBitmap = null;

			try {
				// A Bitmap built on a stream needs that stream to stay open, so the copy made next
				// is what lets the finally block dispose the first bitmap and close the stream.
				newBitmap = new Bitmap(MyMemoryStream);
				returnBitmap = new Bitmap(newBitmap);
			}
			catch (ArgumentException e) {
				new ErrorBox(__Usual._NIL, Language.GetLang("LANG_COULD_NOT_OPEN_IMAGE_BECAUSE_OF_INVALID_DATA") + Environment.NewLine + Environment.NewLine +
					Language.GetLang("LANG_DETAILS") + ": " + "GetBitmap Exception: " + e.Message).Show();
			}
			catch (OutOfMemoryException e) {
				new ErrorBox(__Usual._NIL, Language.GetLang("LANG_COULD_NOT_OPEN_IMAGE_BECAUSE_OF_INVALID_DATA") + Environment.NewLine + Environment.NewLine +
					Language.GetLang("LANG_DETAILS") + ": " + "GetBitmap Exception: " + e.Message).Show();
			}
			finally {
				if (newBitmap != null)
					newBitmap.Dispose();
				MyMemoryStream.Close();
			}


			// Only bytes that failed to decode reach this point, and they produce a 150 by 100
			// white placeholder with a black border and a cross; when there were no bytes at all,
			// null was already returned.
			if (returnBitmap == null) {
				returnBitmap = new Bitmap(150, 100);
				Graphics g = Graphics.FromImage(returnBitmap);
				System.Drawing.Pen p = new System.Drawing.Pen(Color.Black, 2);
				g.Clear(Color.White);
				g.DrawRectangle(p, 0, 0, 150, 100);
				g.DrawLine(p, 0, 0, 150, 100);
				g.DrawLine(p, 0, 100, 150, 0);

				g.Dispose();
			}
			return returnBitmap;
		}

		/*
		 * Returns a new FabPaintLib object of the BLOB
		 * THIS MUST BE DELETED AFTER USE!!!
		 */
		public virtual unsafe FabPaintLib GetImage()
		{
			try
			{
				Bitmap oMyBitmap = this.GetBitmap();
				if (oMyBitmap!=null)
				{
					FabPaintLib oOrgImage = new FabPaintLib();
					// GetHbitmap creates a GDI handle apart from the Bitmap, which is why both are
					// released separately below.
					IntPtr hBitmap = oMyBitmap.GetHbitmap();
					bool lCreated = oOrgImage.CreateFromHBitmap((void*)hBitmap);
					// The handle and the bitmap are freed whether or not the picture was made of them.
					VOWin32APILibrary.Functions.DeleteObject((void*)hBitmap);
					oMyBitmap.Dispose();
					if (!lCreated)
					{
						new ErrorBox(__Usual._NIL, "DBItemPicture:GetImage Invalid picture").Show();
						oOrgImage.Destroy();
						return null;
					}

					// The caller gets the copy, and the original is destroyed here.
					FabPaintLib oTemp = oOrgImage.Copy(0);
					oOrgImage.Destroy();
					return oTemp;
				}
			}
			catch(System.Runtime.InteropServices.ExternalException e)
			{
				new ErrorBox(__Usual._NIL, Language.GetLang("LANG_COULD_NOT_OPEN_IMAGE_BECAUSE_OF_INVALID_DATA") + Environment.NewLine + Environment.NewLine +
					Language.GetLang("LANG_DETAILS") + ": " + "GetImage Exception: " + e.Message).Show();
			}
			// Null is returned when there are no bytes or a GDI error was caught.
			return null;
		}

		[ClipperCallingConvention(new string[] { "cFileName", "uItemID" })]
		public virtual bool InsertImage(params __Usual[] args)
		{
			var argCount = args != null ? args.Length : 0;
			__Usual cFileName = argCount < 1 ? __Usual._NIL : args[0];
			__Usual uItemID = argCount < 2 ? __Usual._NIL : args[1];

			var lDeleteTempFile = false;
			var cTempFile = "";
			// The file is only used when FabPaintLib can open it as a valid image; otherwise the
			// method returns false.
			if (new FabPaintLib(cFileName, this).IsValid)
			{
				// The size limit comes from the ExportImageSize preference, or 800 by default; the
				// temporary file is erased later only when DownSizeAndSave reported no error.
				lDeleteTempFile = !Frontend.Infrastructure.Images.ImageDownsizer.DownSizeAndSave((string)cFileName, (int)oProject.AppData.GetPreference(Frontend.Infrastructure.Registry.Registry.Key.ExportImageSize.RegistryKey, this.nMaxHeight), out cTempFile).HasError;

				FileStream oFile = null;
				try
				{
					oFile = System.IO.File.OpenRead(cTempFile);

					Int32 size = (int) oFile.Length;
					Byte[] buffer = new Byte[size];

					oFile.Read(buffer,0,size);

					// On failure the file is closed and the temporary copy erased before
					// returning, as on the success path.
					if (!this._SaveImage(buffer, uItemID))
					{
						oFile.Close();
						if (lDeleteTempFile)
							FErase(cTempFile);
						return false;
					}

					oFile.Close();

					if (lDeleteTempFile)
					{
						if (!FErase(cTempFile))
						{
							new ErrorBox(__Usual._NIL, Language.GetLang("LANG_ERROR_WHILE_DELETING_TEMPORARY_FILE") + "\r\n" + DosErrString(FError())).Show();
						}
					}


					// Reloads time, user, note and position from the row just inserted, using the
					// uID that _SaveImage assigned.
					this.Load();

					return true;
				}
				catch(Exception e)
				{
					Library_XSharp.Functions.DebugOutput(e.Message, cTempFile);
					if (oFile != null)
						oFile.Close();
					if (lDeleteTempFile)
						FErase(cTempFile);
					new ErrorBox(__Usual._NIL, e.Message).Show();
					return false;
				}
			}
			return false;
		}

		[ClipperCallingConvention(new string[] { })]
		public virtual bool Load(params __Usual[] args)
		{
			// Because of the LEFT JOIN, a username without a users row still returns the picture
			// row, but in SQL concatenation with NULL makes full_name NULL.
			SQLQuery query = new SQLQuery("SELECT time, username, last_name ||', '||first_name as full_name, note, position FROM " + this._cTable + " LEFT JOIN users USING (username) WHERE id=? ORDER BY position",
			                              new __Array { this.uID }, false);
			if (query.Success)
			{
				cTime = Library_XSharp.Functions.FormatDateTimeString(query.FieldGetDateTimeByName("time"));
				cUser = query.FieldGetStringByName("full_name");
				cNote = query.FieldGetStringByName("note");
				nPosition = query.FieldGetIntByName("position");
				query.Close();

				return true;
			}
			query.Close();
			return false;
		}

		public virtual bool Save()
		{
			bool lSuccess = true;
			// Without a pending change no query runs and the result is true.
			if (this.lHasChanged)
			{
				SQLQuery oQuery = new SQLQuery("UPDATE " + this._cTable + " SET note=?, position=? WHERE id=?",
					                          new __Array { cNote, nPosition, uID }, true);
				lSuccess = oQuery.Success;
				oQuery.Close();
				// The flag is cleared whether or not the UPDATE succeeded.
				this.lHasChanged = false;
			}
			return lSuccess;
		}

		public virtual bool UpdateImage(FabPaintLib oImg)
		{
			String cTmpFile="";
			// FabPaintLib writes to a file, so the bytes are read back from a temporary JPEG.
			cTmpFile = Library_XSharp.Functions.TempFile("jpg");
			oImg.SaveAsJPEG(cTmpFile);

			FileStream oFile = null;
			try
			{
				oFile = System.IO.File.OpenRead(cTmpFile);
			}
			catch(Exception e)
			{
				Library_XSharp.Functions.DebugOutput(e.Message, cTmpFile);
				return false;
			}

			Int32 size = (int) oFile.Length;
			// The new bytes replace the cache, but lImageDataLoaded is left as it was, so if it is
			// still false the next read fetches the bytes from the table.
			aImageData = new Byte[size];

			oFile.Read(aImageData,0,size);

			var query = "UPDATE " + _cTable + " SET " + _cImageAtt + "=? WHERE id=?";

			SQLQuery oQuery = new SQLQuery(query, new __Array { aImageData, uID }, false);

			bool lSuccess = oQuery.Success;

			oFile.Close();
			// The temporary file is erased whatever the query result, and only a failed erase is
			// reported.
			if(!FErase(cTmpFile))
				new ErrorBox(__Usual._NIL, Language.GetLang("LANG_ERROR_WHILE_DELETING_TEMPORARY_FILE") + "\r\n" + DosErrString(FError())).Show();

			oQuery.Close();
			return lSuccess;
		}

	}	// class dbitempicture
}	// namespace
