using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>A document of a Agreement: agreement_file, linked by agreement_file_map.agreement_id.</summary>
	public class AgreementFile : FileRecord
	{
		public AgreementFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("agreement_file", "agreement_file_map", "agreement_id");
		}
	}

	/// <summary>A document of a Article: article_file, linked by article_file_map.article_id.</summary>
	public class ArticleFile : FileRecord
	{
		public ArticleFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("article_file", "article_file_map", "article_id");
		}

		/// <summary>The document of an article; lReadOnly marks one the user may not change (e.g. the parent article's).</summary>
		public ArticleFile(__Usual nId, __Usual oItem, __Usual oProject, __Usual lReadOnly) : this(nId, oItem, oProject)
		{
			this.lReadOnly = Library_XSharp.Functions.FromDBToLogic(lReadOnly);
		}
	}

	/// <summary>A document of a ExistingArticle: existing_article_file, linked by existing_article_file_map.equipment_id.</summary>
	public class ExistingArticleFile : FileRecord
	{
		public ExistingArticleFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("existing_article_file", "existing_article_file_map", "equipment_id");
		}
	}

	/// <summary>A document of a OfferedArticle: offered_article_file, linked by offered_article_file_map.offered_article_id.</summary>
	public class OfferedArticleFile : FileRecord
	{
		public OfferedArticleFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("offered_article_file", "offered_article_file_map", "offered_article_id");
		}
	}

	/// <summary>A document of a Order: order_file, linked by order_file_map.order_id.</summary>
	public class OrderFile : FileRecord
	{
		public OrderFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("order_file", "order_file_map", "order_id");
		}
	}

	/// <summary>A document of a project: project_file, linked by project_file_map.project_id.</summary>
	public class ProjectFile : FileRecord
	{
		public ProjectFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("project_file", "project_file_map", "project_id");
			// Project documents are linked by the project number.
			this.aFilesMapIds = new __Array(new __Usual[] { this.oProject.Number });
		}
	}

	/// <summary>A document of a Room: room_file, linked by room_file_map.room_id.</summary>
	public class RoomFile : FileRecord
	{
		public RoomFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("room_file", "room_file_map", "room_id");
		}
	}

	/// <summary>A document of a RoomLevel: room_function_structure_file, linked by room_function_structure_file_map.level_id.</summary>
	public class RoomLevelFile : FileRecord
	{
		public RoomLevelFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("room_function_structure_file", "room_function_structure_file_map", "level_id");
		}
	}

	/// <summary>A document of a StandardRoom: standard_room_file, linked by standard_room_file_map.room_id.</summary>
	public class StandardRoomFile : FileRecord
	{
		public StandardRoomFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("standard_room_file", "standard_room_file_map", "room_id");
		}
	}

	/// <summary>A document of a Tender: tender_file, linked by tender_file_map.tender_id.</summary>
	public class TenderFile : FileRecord
	{
		public TenderFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("tender_file", "tender_file_map", "tender_id");
		}
	}

	/// <summary>A document of a TenderGroup: tendergroup_file, linked by tendergroup_file_map.tendergroup_id.</summary>
	public class TenderGroupFile : FileRecord
	{
		public TenderGroupFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			SetTables("tendergroup_file", "tendergroup_file_map", "tendergroup_id");
		}
	}

	/// <summary>A document of an offer: offer_file, linked by offer_file_map to the offer's tender and supplier.</summary>
	public class OfferFile : FileRecord
	{
		public OfferFile(__Usual nId, __Usual oItem, __Usual oProject) : base(nId, oItem, oProject)
		{
			Offer oOffer = (Offer)this.oItem;
			this.cFileTable = "offer_file";
			this.cFilesMapTable = "offer_file_map";
			this.aFilesMapItemAttribs = new __Array(new __Usual[] { "tender_id", "supplier_id" });
			this.aFilesMapIds = new __Array(new __Usual[] { oOffer.TenderID, oOffer.SupplierID });
		}
	}
}
