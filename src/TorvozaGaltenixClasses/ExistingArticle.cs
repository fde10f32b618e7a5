/*
 * Represents one inventory entry of an article in a project, loaded from and saved to the
 * article_existing_equipment table. An instance is built new, loaded by ID through LoadFromDB, or
 * filled from a query row through Load, which expects the joined room and article columns that
 * LoadFromDB selects. Property setters raise lHasChanged only when a value differs, and Save then
 * inserts, deletes or updates the row depending on lNew and lDeleted. Copy produces an unsaved
 * duplicate that carries the source ID, so its first Save also duplicates the source's
 * specification rows. Further reads query pictures, files, the latest change log entry and a
 * summary of specification values set against the article's own values.
 */
using System;
using System.Linq;
using XSharp;
using Languages;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	using SQLQuery = global::SQLQuery;

	/// <summary>
	/// Inventareintrag mit Zuordnung zu einem Raum.
	/// </summary>
	public class ExistingArticle : DBItem
	{
		/// <summary>
		/// Room the entry is assigned to, or null when unassigned, in which case Save writes 0 as
		/// room_id. Only Load, AssignRoom and DeAssignRoom set it.
		/// </summary>
		protected Room oRoom;

		/// <summary>
		/// Catalogue article this entry belongs to. Save writes its ID, or 0 when null.
		/// ArticleSpecChanges and AssignRoom both need it to be non-null.
		/// </summary>
		protected Article oArticle;

		/// <summary>
		/// ID of an existing entry whose existing_article_data rows are copied onto this one when
		/// it is first inserted. A value of 0 means no copy. Save resets it to 0 after the copy
		/// query runs.
		/// </summary>
		protected int nCopySpecFromIdAtSave;

		/// <summary>
		/// Quantity ID stored with the room assignment. AssignRoom sets it, DeAssignRoom clears it
		/// to 0, and Save writes it in every insert and update.
		/// </summary>
		protected int nQuantityID;

		protected string cStatus;

		protected string cCurrentRoom;

		protected string cCurrentBuilding;

		protected string cLevel1;

		protected string cLevel2;

		protected string cLevel3;

		protected string cCode;

		protected string cModel;

		protected string cManufacture;

		protected string cSupplier;

		protected __Float nPrice;

		protected __Float nValue;

		protected uint nBarcode;

		protected __Float nTransfercost;

		protected __Float nUpgradeCost;

		protected __Date dPurchaseDate;

		protected string cComment;

		protected string cRegistrationNo;

		protected bool lDifferentSpec;

		protected string cDifferentSpecComment;

		public ExistingArticle(params __Usual[] args)
		{
			// String fields start as null, so each is set to an empty string before any load can
			// overwrite it. A new entry therefore reads back empty strings rather than null.
			cStatus = cStatus ?? "";
			cCurrentRoom = cCurrentRoom ?? "";
			cCurrentBuilding = cCurrentBuilding ?? "";
			cLevel1 = cLevel1 ?? "";
			cLevel2 = cLevel2 ?? "";
			cLevel3 = cLevel3 ?? "";
			cCode = cCode ?? "";
			cModel = cModel ?? "";
			cManufacture = cManufacture ?? "";
			cSupplier = cSupplier ?? "";
			cComment = cComment ?? "";
			cRegistrationNo = cRegistrationNo ?? "";
			cDifferentSpecComment = cDifferentSpecComment ?? "";

			// Up to three optional arguments are read by position: project, entry ID, and a query
			// already positioned on a row. Missing arguments count as NIL.
			int nArgs = args != null ? args.Length : 0;
			__Usual uProject = nArgs >= 1 ? args[0] : __Usual._NIL;
			__Usual uId = nArgs >= 2 ? args[1] : __Usual._NIL;
			__Usual uQuery = nArgs >= 3 ? args[2] : __Usual._NIL;

			this.oProject = (Project)__Usual.ToObject(uProject);
			// An ID takes precedence over a query, so with both given the entry is loaded by ID
			// and the query is ignored. With neither, the entry is marked new so that the first
			// Save inserts it.
			if (__Usual.__InexactNotEquals(uId, __Usual._NIL))
			{
				this.nID = (int)uId;
				LoadFromDB();
			}
			else if (__Usual.__InexactNotEquals(uQuery, __Usual._NIL))
			{
				this.Load((SQLQuery)__Usual.ToObject(uQuery));
			}
			else
			{
				lNew = true;
			}
		}

		/// <summary>
		/// Artikel, dem dieser Eintrag entspricht.
		/// </summary>
		public virtual Article Article
		{
			get
			{
				return oArticle;
			}
			set
			{
				// Compares by reference, so assigning a different Article object for the same
				// database row still marks the entry as changed.
				if (!ReferenceEquals(value, oArticle))
				{
					lHasChanged = true;
					oArticle = value;
				}
			}
		}

		/// <summary>
		/// Artikelcode dieses eigenen Artikels
		/// </summary>
		public virtual string ArticleCode
		{
			get
			{
				return cCode;
			}
			set
			{
				// Each setter marks the entry changed only when the new value differs, so
				// assigning the current value leaves lHasChanged as it was.
				if (!StrEquals(value, cCode))
				{
					lHasChanged = true;
					cCode = value;
				}
			}
		}

		/// <summary>
		/// Builds a text of at most 15 lines, one per specification field of this entry. Each line
		/// shows the field name and this entry's value, followed in parentheses by the value stored
		/// for the linked article. Returns an empty string when no article is linked or the query
		/// fails.
		/// </summary>
		public virtual string ArticleSpecChanges
		{
			get
			{
				SQLQuery Query;
				string spec = "";
				string text_data_field;
				string logical_data_field;
				string ext_text_data_field;
				string ext_logical_data_field;
				string yes;
				string no;
				uint cnt;

				if (oArticle == null)
				{
					DebugOutput("ERROR: Empty article - uable to get spec");
					return "";
				}
				// The localized words are placed inside SQL literals, so each single quote is
				// doubled to keep the text within the quotes.
				yes = (Language.GetLang("LANG_YES") ?? "").Replace("'", "''");
				no = (Language.GetLang("LANG_ANSWER_NO") ?? "").Replace("'", "''");
				// Text values longer than 100 characters are cut to 100 characters followed by
				// '...'. The article-side variant also turns a missing value into an empty string.
				text_data_field = " (replace(CASE WHEN length(ed.text_data) > 100 THEN substring(ed.text_data for 100) || '...' ELSE ed.text_data END, '\\n', ' ')) ";
				// A logical value shows the localized yes or no. A null value falls to the ELSE
				// branch and shows no.
				logical_data_field = " CASE WHEN ed.logical_data THEN '" + yes + "' ELSE '" + no + "' END ";
				ext_text_data_field = " (replace(CASE WHEN length(ad.text_data) > 100 THEN substring(ad.text_data for 100) || '...' ELSE COALESCE(ad.text_data, '') END, '\\n', ' ')) ";
				ext_logical_data_field = " CASE WHEN ad.logical_data THEN '" + yes + "' ELSE '" + no + "' END ";

				// The LEFT JOIN keeps fields the article has no data for, and numbers then show 0
				// in the parentheses. Placeholders bind in text order: first the article ID for
				// the join, then this entry's ID. ORDER BY 1 sorts by the built text, which starts
				// with the field name. Values of type 'D' and their comparison each start on an
				// indented new line.
				Query = new SQLQuery(
					"SELECT get_article_field_name(f.flag_no, f.group_no, f.group_element_no, f.field_no) || ' ' || " +
					"CASE WHEN f.type = 'N' THEN ed.numeric_data::text " +
					"WHEN f.type = 'l' THEN " + logical_data_field + " " +
					"WHEN f.type = 'D' THEN '\\n   ' || " + text_data_field + " " +
					"ELSE " + text_data_field + " END " +
					"|| CASE WHEN f.type <> 'D' THEN ' (' ELSE '\\n   (' END " +
					"|| CASE WHEN f.type = 'N' THEN COALESCE(ad.numeric_data, 0)::text " +
					"WHEN f.type = 'l' THEN " + ext_logical_data_field + " " +
					"ELSE " + ext_text_data_field + " END " +
					"|| ')' " +
					" AS data FROM existing_article_data ed NATURAL JOIN article_field f " +
					"LEFT JOIN article_data ad ON (f.flag_no = ad.flag_no AND f.group_no = ad.group_no AND " +
					"f.group_element_no = ad.group_element_no AND f.field_no = ad.field_no AND ad.article_id = ?) " +
					"WHERE existing_article_id = ? ORDER BY 1",
					new __Array(new __Usual[] { oArticle.ID, this.ID }), false);

				if (!Query.Success)
				{
					Query.Close();
					return "";
				}
				cnt = 0;
				// Only the first 15 rows are used. For example, 17 rows give 15 lines joined by
				// CRLF; the cursor is then not at EOF, so a final line of four dots is added.
				while (!Query.EOF && cnt < 15)
				{
					// The separator is left off before the first line, so the text does not start
					// with a line break.
					spec = (string)((__Usual)spec + (__Usual)(cnt > 0 ? "\r\n" : "") + Query.FieldGet(1));
					Query.Skip(1);
					cnt += 1;
				}
				if (!Query.EOF)
				{
					spec += "\r\n....";
				}
				Query.Close();
				return spec;
			}
		}

		/// <summary>
		/// Barcode dieses eigenen Artikels
		/// </summary>
		public virtual uint Barcode
		{
			get
			{
				return nBarcode;
			}
			set
			{
				if (value != nBarcode)
				{
					lHasChanged = true;
					nBarcode = value;
				}
			}
		}

		/// <summary>
		/// Kommentar.
		/// </summary>
		public virtual string Comment
		{
			get
			{
				return cComment;
			}
			set
			{
				if (!StrEquals(value, cComment))
				{
					lHasChanged = true;
					cComment = value;
				}
			}
		}

		/// <summary>
		/// Write-only. Copy sets it to the source entry's ID, so the first Save also copies the
		/// source's specification rows.
		/// </summary>
		public virtual int CopySpecFromIdAtSave
		{
			set
			{
				// Unlike the other setters, this one does not mark the entry changed.
				this.nCopySpecFromIdAtSave = value;
			}
		}

		/// <summary>
		/// Das Gebäude, in dem sich der Artikel aktuell befindet.
		/// </summary>
		public virtual string CurrentBuilding
		{
			get
			{
				return cCurrentBuilding;
			}
			set
			{
				if (!StrEquals(value, cCurrentBuilding))
				{
					lHasChanged = true;
					cCurrentBuilding = value;
				}
			}
		}

		/// <summary>
		/// Kostenstelle (Ebene 1), an die dieser Artikel aktuell zugeordnet ist.
		/// </summary>
		public virtual string CurrentLevel1
		{
			get
			{
				return cLevel1;
			}
			set
			{
				if (!StrEquals(value, cLevel1))
				{
					lHasChanged = true;
					cLevel1 = value;
				}
			}
		}

		/// <summary>
		/// Kostenstelle (Ebene 2), an die dieser Artikel aktuell zugeordnet ist.
		/// </summary>
		public virtual string CurrentLevel2
		{
			get
			{
				return cLevel2;
			}
			set
			{
				if (!StrEquals(value, cLevel2))
				{
					lHasChanged = true;
					cLevel2 = value;
				}
			}
		}

		/// <summary>
		/// Kostenstelle (Ebene 3), an die dieser Artikel aktuell zugeordnet ist.
		/// </summary>
		public virtual string CurrentLevel3
		{
			get
			{
				return cLevel3;
			}
			set
			{
				if (!StrEquals(value, cLevel3))
				{
					lHasChanged = true;
					cLevel3 = value;
				}
			}
		}

		/// <summary>
		/// Der aktuelle Raum, in dem sich der Artikel nach dem Inventar befindet.
		/// </summary>
		public virtual string CurrentRoom
		{
			get
			{
				return cCurrentRoom;
			}
			set
			{
				if (!StrEquals(value, cCurrentRoom))
				{
					lHasChanged = true;
					cCurrentRoom = value;
				}
			}
		}

		public virtual bool DifferentSpec
		{
			get
			{
				return lDifferentSpec;
			}
			set
			{
				if (value != lDifferentSpec)
				{
					lHasChanged = true;
					lDifferentSpec = value;
				}
			}
		}

		/// <summary>
		/// Kommentar.
		/// </summary>
		public virtual string DifferentSpecComment
		{
			get
			{
				return cDifferentSpecComment;
			}
			set
			{
				if (!StrEquals(value, cDifferentSpecComment))
				{
					lHasChanged = true;
					cDifferentSpecComment = value;
				}
			}
		}

		/// <summary>
		/// Localized yes or no for DifferentSpec, for display.
		/// </summary>
		public virtual string DifferentSpecText
		{
			get
			{
				return lDifferentSpec ? Language.GetLang("LANG_YES") : Language.GetLang("LANG_ANSWER_NO");
			}
		}

		/// <summary>
		/// Bilder zu diesem Eintrag.
		/// </summary>
		public override __Array Images
		{
			// Reads the entry's pictures from the database on every access, ordered by position
			// and then by time. The uploader's name is joined from users.
			get
			{
				SQLQuery Query;
				__Array aImages;
				string uTime;
				ExistingArticlePicture pic;

				// Starts empty, so an entry without pictures yields an empty array.
				aImages = new __Array(new __Usual[0]);

				// In PostgreSQL, concatenating with null yields null, so full_name is null when
				// either name part is missing or the user row is absent.
				Query = new SQLQuery(
					"SELECT id, time, username, last_name ||', '||first_name as full_name, note, position " +
					"FROM existing_article_image LEFT JOIN users USING (username) " +
					"WHERE existing_article_id=? ORDER BY position, time",
					new __Array(new __Usual[] { nID }), false);
				// A failed query yields null rather than an empty array, which lets callers tell a
				// failure apart from an entry without pictures.
				if (!Query.Success)
				{
					Query.Close();
					return null;
				}

				while (!Query.EOF)
				{
					uTime = FormatDateTimeString(Query.FieldGetDateTimeByName("time"));
					pic = new ExistingArticlePicture(this.oProject, Query.FieldGetIntByName("id"), uTime, Query.FieldGetStringByName("full_name"), Query.FieldGetStringByName("note"), Query.FieldGetIntByName("position"));
					AAdd(aImages, pic);
					Query.Skip(1);
				}
				Query.Close();
				return aImages;
			}
		}

		/// <summary>
		/// Hersteller des Equipments.
		/// </summary>
		public virtual string Manufacture
		{
			get
			{
				return cManufacture;
			}
			set
			{
				if (!StrEquals(value, cManufacture))
				{
					lHasChanged = true;
					cManufacture = value;
				}
			}
		}

		/// <summary>
		/// Modell des Equipments.
		/// </summary>
		public virtual string Model
		{
			get
			{
				return cModel;
			}
			set
			{
				if (!StrEquals(value, cModel))
				{
					lHasChanged = true;
					cModel = value;
				}
			}
		}

		/// <summary>
		/// A new entry is saved first so that it has a database row and ID before the picture
		/// object is created. The returned picture has ID 0 and empty metadata.
		/// </summary>
		public override DBItemPicture NewImageObject
		{
			get
			{
				if (this.lNew)
				{
					this.Save();
				}
				return new ExistingArticlePicture(this.oProject, 0, "", "", "", 0);
			}
		}

		/// <summary>
		/// &quot;Anschaffungspreis&quot;
		/// </summary>
		public virtual __Float Price
		{
			get
			{
				return nPrice;
			}
			set
			{
				if (value != this.nPrice)
				{
					lHasChanged = true;
					this.nPrice = value;
				}
			}
		}

		/// <summary>
		/// Anschaffungsdatum.
		/// </summary>
		public virtual __Date PurchaseDate
		{
			get
			{
				return dPurchaseDate;
			}
			set
			{
				if (value != this.dPurchaseDate)
				{
					lHasChanged = true;
					this.dPurchaseDate = value;
				}
			}
		}

		public virtual string RegistrationNo
		{
			get
			{
				return cRegistrationNo;
			}
			set
			{
				if (!StrEquals(value, cRegistrationNo))
				{
					lHasChanged = true;
					cRegistrationNo = value;
				}
			}
		}

		/// <summary>
		/// Zugeordneter Raum.
		/// </summary>
		public virtual Room Room
		{
			// Read-only. The room changes only through AssignRoom, DeAssignRoom or Load.
			get
			{
				return oRoom;
			}
		}

		/// <summary>
		/// Status
		/// </summary>
		public virtual string Status
		{
			get
			{
				return cStatus;
			}
			set
			{
				if (!StrEquals(value, cStatus))
				{
					lHasChanged = true;
					cStatus = value;
				}
			}
		}

		/// <summary>
		/// Lieferant des Equipments.
		/// </summary>
		public virtual string Supplier
		{
			get
			{
				return cSupplier;
			}
			set
			{
				if (!StrEquals(value, cSupplier))
				{
					lHasChanged = true;
					cSupplier = value;
				}
			}
		}

		public virtual __Float Transfercost
		{
			get
			{
				return nTransfercost;
			}
			set
			{
				if (value != nTransfercost)
				{
					lHasChanged = true;
					nTransfercost = value;
				}
			}
		}

		public virtual __Float UpgradeCost
		{
			get
			{
				return nUpgradeCost;
			}
			set
			{
				if (value != nUpgradeCost)
				{
					lHasChanged = true;
					nUpgradeCost = value;
				}
			}
		}

		public virtual __Float Value
		{
			get
			{
				return nValue;
			}
			set
			{
				if (value != nValue)
				{
					lHasChanged = true;
					nValue = value;
				}
			}
		}

		/// <summary>
		/// Methode zum Zuordnen des Raumes.&nbsp;Nur dann erlaubt wenn tatsächlich ein Raum angegeben wird.
		/// </summary>
		public virtual Room AssignRoom(int nRoomID, int nQuantityID)
		{
			// Returns null and changes nothing when the room ID or the quantity ID is 0, or when
			// no article is linked.
			if (nRoomID == 0 || this.oArticle == null || nQuantityID == 0)
			{
				return null;
			}
			this.nQuantityID = nQuantityID;
			// The room is built from its ID and the project. The entry is marked changed, but the
			// assignment reaches the database only on the next Save.
			this.oRoom = new Room(nRoomID, this.oProject);
			this.lHasChanged = true;
			return this.oRoom;
		}

		/// <summary>
		/// Returns an unsaved duplicate built through the property setters, so lHasChanged is set
		/// for every copied value that differs from the empty defaults. The room assignment,
		/// quantity ID, pictures and files are not copied. Specification rows follow on the
		/// duplicate's first Save through CopySpecFromIdAtSave.
		/// </summary>
		public override DBRecord Copy(params __Usual[] args)
		{
			ExistingArticle oNewExistingArticle = new ExistingArticle(this.oProject);
			oNewExistingArticle.Article = this.oArticle;
			oNewExistingArticle.ArticleCode = this.cCode;
			oNewExistingArticle.Comment = this.cComment;
			oNewExistingArticle.CurrentBuilding = this.cCurrentBuilding;
			oNewExistingArticle.CurrentRoom = this.cCurrentRoom;
			oNewExistingArticle.CurrentLevel1 = this.cLevel1;
			oNewExistingArticle.CurrentLevel2 = this.cLevel2;
			oNewExistingArticle.CurrentLevel3 = this.cLevel3;
			oNewExistingArticle.DifferentSpecComment = this.cDifferentSpecComment;
			oNewExistingArticle.DifferentSpec = this.lDifferentSpec;
			oNewExistingArticle.Manufacture = this.cManufacture;
			oNewExistingArticle.Model = this.cModel;
			oNewExistingArticle.Name = this.cName;
			oNewExistingArticle.Barcode = this.Barcode;
			oNewExistingArticle.Price = this.nPrice;
			oNewExistingArticle.PurchaseDate = this.dPurchaseDate;
			oNewExistingArticle.RegistrationNo = this.cRegistrationNo;
			oNewExistingArticle.Status = this.cStatus;
			oNewExistingArticle.Supplier = this.cSupplier;
			oNewExistingArticle.Transfercost = this.nTransfercost;
			oNewExistingArticle.UpgradeCost = this.nUpgradeCost;
			oNewExistingArticle.Value = this.nValue;
			// A source ID of 0 disables the specification copy in Save.
			oNewExistingArticle.CopySpecFromIdAtSave = this.nID;
			return oNewExistingArticle;
		}

		/// <summary>
		/// Methode zum Aufheben der Zuordnung zu einem Raum.
		/// </summary>
		public virtual void DeAssignRoom(params __Usual[] args)
		{
			// Marks the entry changed even when no room was assigned. Save then writes room_id and
			// quantity_id as 0.
			this.lHasChanged = true;
			this.oRoom = null;
			this.nQuantityID = 0;
		}

		/// <summary>
		/// Returns the files linked to this entry through existing_article_file_map, ordered by
		/// document name, each given the project's file service manager. Returns null when the
		/// query fails.
		/// </summary>
		public override __Array GetFiles(params __Usual[] args)
		{
			ExistingArticleFile oFile;
			SQLQuery Query;
			__Array aFiles;
			FileServiceManager oFS;

			oFS = this.oProject.FileServiceManager;
			aFiles = new __Array(new __Usual[0]);
			Query = new SQLQuery("SELECT * FROM existing_article_file JOIN existing_article_file_map USING (fileid) " +
				"LEFT JOIN users u ON (uploaded_by=u.username) WHERE equipment_id = ? ORDER BY document_name",
				new __Array(new __Usual[] { this.nID }), false);

			if (!Query.Success)
			{
				Query.Close();
				return null;
			}

			while (!Query.EOF)
			{
				oFile = new ExistingArticleFile(
					Query.FieldGetByName("fileid"),
					this,
					this.oProject
				);
				// Each file object fills itself from the current row before the cursor advances.
				oFile.Load(Query);
				oFile.FileServiceManager = oFS;
				AAdd(aFiles, oFile);
				Query.Skip(1);
			}
			Query.Close();
			return aFiles;
		}

		/// <summary>
		/// Sets cChanged and cChangedBy from the newest log_existing_article row for this entry.
		/// The entry ID is bound twice, once for the MAX subquery and once for the outer filter.
		/// </summary>
		public override void GetLastChanged(params __Usual[] args)
		{
			SQLQuery Query;
			Query = new SQLQuery("SELECT username, time FROM log_existing_article WHERE time=(SELECT MAX(time) FROM log_existing_article WHERE existing_article=?) AND existing_article=?",
				new __Array(new __Usual[] { AsString(this.nID), AsString(this.nID) }));
			if (!Query.Success)
			{
				Query.Close();
				return;
			}
			this.cChanged = FormatDateTimeString(Query.FieldGetDateTimeByName("time"));
			this.cChangedBy = FromDBToString(Query.FieldGetByName("username"));
			Query.Close();
			// When the log gives no change time, the creation time and creator stand in, so an
			// entry that was never changed shows when it was created.
			if (Empty(this.cChanged))
			{
				this.cChanged = this.cCreated;
				this.cChangedBy = this.cCreatedBy;
			}
		}

		/// <summary>
		/// Diese Methode lädt alle Artikelattribute aus ihrer Datenbankquelle und lädt sie in die jeweiligen Datenmember.
		/// </summary>
		/// <param name="oQuery">Ergebnis einer Datenbankabfrage</param>
		public override bool Load(SQLQuery oQuery)
		{
			// Fields are assigned directly rather than through the setters, so loading does not
			// mark the entry changed.
			this.cCode = FromDBToString(oQuery.FieldGetByName("article_code"));
			this.cComment = FromDBToString(oQuery.FieldGetByName("comment"));
			this.cCreated = FormatDateTimeString(oQuery.FieldGetDateTimeByName("created"));
			this.cCreatedBy = FromDBToString(oQuery.FieldGetByName("created_by"));
			this.cCurrentBuilding = FromDBToString(oQuery.FieldGetByName("current_building"));
			this.cCurrentRoom = FromDBToString(oQuery.FieldGetByName("current_room"));
			this.cLevel1 = FromDBToString(oQuery.FieldGetByName("current_level_1"));
			this.cLevel2 = FromDBToString(oQuery.FieldGetByName("current_level_2"));
			this.cLevel3 = FromDBToString(oQuery.FieldGetByName("current_level_3"));
			this.cManufacture = FromDBToString(oQuery.FieldGetByName("manufacture"));
			this.cModel = FromDBToString(oQuery.FieldGetByName("article_model"));
			this.cName = FromDBToString(oQuery.FieldGetByName("article_name"));
			// The column name purcase_date is used as it appears in the table, both here and in
			// Save.
			this.dPurchaseDate = FromDBToDate(oQuery.FieldGetByName("purcase_date"));
			this.cRegistrationNo = FromDBToString(oQuery.FieldGetByName("registration_no"));
			this.cStatus = FromDBToString(oQuery.FieldGetByName("status"));
			this.cSupplier = FromDBToString(oQuery.FieldGetByName("supplier"));
			this.nBarcode = FromDBToDword(oQuery.FieldGetByName("barcode"));
			this.nPrice = FromDBToFloat(oQuery.FieldGetByName("price"));
			this.nQuantityID = FromDBToInt(oQuery.FieldGetByName("quantity_id"));
			this.nTransfercost = FromDBToFloat(oQuery.FieldGetByName("transfer_cost"));
			this.nUpgradeCost = FromDBToFloat(oQuery.FieldGetByName("upgrade_cost"));
			this.nValue = FromDBToFloat(oQuery.FieldGetByName("value"));
			this.lDifferentSpec = FromDBToLogic(oQuery.FieldGetByName("different_spec"));
			this.cDifferentSpecComment = FromDBToString(oQuery.FieldGetByName("different_spec_comment"));
			this.nImageCount = FromDBToInt(oQuery.FieldGetByName("image_count"));
			// Room and article objects are created only for non-zero IDs and filled from joined
			// columns. A query passed in is therefore expected to carry room_name, room_func_no,
			// arcitect_no, user_room_no, article_func_no, to_article_name and to_article_price, as
			// LoadFromDB's query does.
			if (FromDBToInt(oQuery.FieldGetByName("room_id")) != 0)
			{
				this.oRoom = new Room((int)oQuery.FieldGetByName("room_id"), this.oProject, null, false);
				this.oRoom.RoomFunctionNumber = FromDBToString(oQuery.FieldGetByName("room_func_no"));
				this.oRoom.Name = FromDBToString(oQuery.FieldGetByName("room_name"));
				this.oRoom.ArcitectNumber = FromDBToString(oQuery.FieldGetByName("arcitect_no"));
				this.oRoom.UserRoomNumber = FromDBToString(oQuery.FieldGetByName("user_room_no"));
			}
			if (FromDBToInt(oQuery.FieldGetByName("article_id")) != 0)
			{
				this.oArticle = new Article((int)oQuery.FieldGetByName("article_id"), this.oProject, null, false);
				this.oArticle.ArticleNumber = FromDBToString(oQuery.FieldGetByName("article_func_no"));
				this.oArticle.Name = FromDBToString(oQuery.FieldGetByName("to_article_name"));
				this.oArticle.Price = (double)FromDBToFloat(oQuery.FieldGetByName("to_article_price"));
			}
			this.nID = (int)oQuery.FieldGetByName("id");
			return true;
		}

		/// <summary>
		/// Methode zum Laden des Artikels samt aller verknüpfter Informationen (Raum).
		/// </summary>
		public virtual bool LoadFromDB(params __Usual[] args)
		{
			// Loads by nID and succeeds only when exactly one row matches; otherwise it returns
			// false and leaves every field as it was. The same query counts the entry's pictures
			// as image_count.
			SQLQuery oQuery;
			oQuery = new SQLQuery("SELECT e.*, (SELECT count(*) FROM existing_article_image WHERE existing_article_id=e.id) as image_count, r.name AS room_name, r.room_func_no, r.arcitect_no, r.user_room_no, a.article_func_no, a.name AS to_article_name, a.price as to_article_price " +
				"FROM article_existing_equipment e LEFT OUTER JOIN room r ON e.room_id=r.id LEFT OUTER JOIN article a USING (article_id) WHERE e.id =?",
				new __Array(new __Usual[] { this.nID }), false);
			if (!oQuery.Success || oQuery.RowCount != 1)
			{
				oQuery.Close();
				return false;
			}
			this.Load(oQuery);
			oQuery.Close();
			return true;
		}

		/// <summary>
		/// Returns an unsaved file record with ID 0, bound to this entry and the project's file
		/// service manager.
		/// </summary>
		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager oFS;

			oFS = this.oProject.FileServiceManager;

			return new ExistingArticleFile(0, this, this.oProject)
			{
				FileServiceManager = oFS
			};
		}

		/// <summary>
		/// Methode zum Speichern des Artikel(-Eintrages) auf der Datenbank.
		/// </summary>
		public override bool Save()
		{
			SQLQuery Query;
			int nRoom = 0;
			int nArticle = 0;
			bool lResult;

			// A missing room or article is written as 0 in both the insert and the update.
			if (oRoom != null)
			{
				nRoom = oRoom.ID;
			}
			if (oArticle != null)
			{
				nArticle = oArticle.ID;
			}

			// A new entry takes its ID from the sequence before the insert, so nID is set even if
			// the insert then fails.
			if (this.lNew)
			{
				// get id for new item
				Query = new SQLQuery("SELECT nextval(?)",
					new __Array(new __Usual[] { "article_existing_equipment_id_seq" }),
					new __Array(new __Usual[] { false }));
				this.nID = FromDBToInt(Query.FieldGet(1));
				Query.Close();

				// Values bind in column order. The last array carries one flag per placeholder, 26
				// in all.
				Query = new SQLQuery("INSERT INTO article_existing_equipment" +
						" (id, project_id, status, article_model, current_room, current_building, article_name" +
						", article_code, manufacture, supplier, price, value, barcode, transfer_cost" +
						", purcase_date, registration_no, upgrade_cost, comment, room_id, article_id, quantity_id" +
						", current_level_1, current_level_2, current_level_3, different_spec, different_spec_comment)" +
						" VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
						new __Array(new __Usual[] {
							this.nID, oProject.Number,
							this.cStatus, this.cModel, this.cCurrentRoom, this.cCurrentBuilding, this.cName,
							this.cCode, this.cManufacture, this.cSupplier, this.nPrice, this.nValue, this.nBarcode, this.nTransfercost,
							this.dPurchaseDate, this.cRegistrationNo, this.nUpgradeCost, this.cComment, nRoom, nArticle, this.nQuantityID,
							this.CurrentLevel1, this.CurrentLevel2, this.CurrentLevel3, this.DifferentSpec, this.DifferentSpecComment
						}),
						new __Array(new __Usual[] { false, false, true, true, true, true, true, true, true, true, false, false, true, false, true, true, false, true, true, true, true, true, true, true, true, true }));
				lResult = Query.Success;

				// copy spec from the original item
				if (nCopySpecFromIdAtSave != 0 && lResult)
				{
					// Query is reused for the specification copy, so the insert query is closed
					// here; on other paths it is closed after the branch.
					Query.Close();
					// The item row exists now, so a later save must update it rather than insert it again.
					this.lNew = false;
					// Duplicates every existing_article_data row of the source entry under the new
					// ID. lResult is later taken from this copy, so a failed copy makes Save
					// return false even though the row was inserted.
					Query = new SQLQuery("INSERT INTO existing_article_data(existing_article_id, field_no, group_element_no, group_no, " +
					"flag_no, text_data, numeric_data, logical_data) SELECT ?, field_no, group_element_no, group_no, flag_no, text_data, " +
					"numeric_data, logical_data FROM existing_article_data WHERE existing_article_id = ?",
					new __Array(new __Usual[] { nID, nCopySpecFromIdAtSave }), false);
					// Reset so that later saves do not repeat the copy.
					nCopySpecFromIdAtSave = 0;
				}
			}
			else if (this.lDeleted)
			{
				// Only the entry's own row is removed by this query. Picture, file and
				// specification rows are not touched by it.
				Query = new SQLQuery("DELETE FROM article_existing_equipment WHERE id=?",
					new __Array(new __Usual[] { this.nID }), false);
			}
			else
			{
				// Updates all stored columns. The entry ID binds last, for the WHERE clause, and
				// the flag array matches the 25 placeholders.
				Query = new SQLQuery("UPDATE article_existing_equipment SET" +
				" status=?,article_model=?,current_room=?,current_building=?,article_name=?,article_code=?,manufacture=?,supplier=?,price=?,value=?,barcode=?,transfer_cost=?," +
				" purcase_date=?,registration_no=?,upgrade_cost=?,comment=?,room_id=?,article_id=?,quantity_id=?, current_level_1=?, current_level_2=?, current_level_3=?," +
				" different_spec=?, different_spec_comment=?" +
				" WHERE id=?",
				new __Array(new __Usual[] {
					this.cStatus, this.cModel, this.cCurrentRoom, this.cCurrentBuilding, this.cName, this.cCode, this.cManufacture, this.cSupplier, this.nPrice, this.nValue, this.nBarcode, this.nTransfercost,
					this.dPurchaseDate, this.cRegistrationNo, this.nUpgradeCost, this.cComment, nRoom, nArticle, this.nQuantityID, this.cLevel1, this.cLevel2, this.cLevel3, lDifferentSpec, cDifferentSpecComment, this.nID
				}),
				new __Array(new __Usual[] { true, true, true, true, true, true, true, true, false, false, true, false, true, true, false, true, true, true, true, true, true, true, true, true, false }));
			}
			// lResult reflects the last query run: the insert, update or delete, or the
			// specification copy when that ran.
			lResult = Query.Success;
			Query.Close();

			// The new and changed flags are cleared only on success, so a failed save leaves the
			// item changed, and new unless its row was already inserted.
			if (lResult)
			{
				this.lNew = false;
				this.lHasChanged = false;
			}
			return lResult;
		}
	}
}
