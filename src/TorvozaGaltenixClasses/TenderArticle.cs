/*
 * Represents an article as it stands inside one tender, with lifetime, comments, conclusion,
 * evaluation note and the tender's own price and name on top of Article. The constructor takes
 * either an article id or a query row, and with lLoad it reads the tender_article row, querying it
 * itself when no row is given. Several read-only properties run a fresh query on each access: the
 * evaluation criteria, the room occurrences with a derived status, and the offered articles, into
 * which _LoadEvaluationMatrixValues then matches evaluation values. Save updates only the
 * tender_article row, and only when something changed.
 */
using System;
using System.Linq;
using XSharp;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
/////////////////////////////////////////////////////////////////////////////
// CLASS TENDERARTICLE.
// DB-Artikel. Tabelle tender_article.
/////////////////////////////////////////////////////////////////////////////
	    public class TenderArticle : Article
	    {
		    /// <summary>
		    /// This is the tender the article belongs to. Its ID is the second key in the
		    /// tender_article, criteria and occurrence queries, so it must be set before loading,
		    /// saving or reading those properties.
		    /// </summary>
		    protected Tender oTender;
		    protected int nLifetime;
		    protected string cProgressComment;
		    protected string cConclusion;
		    protected string cLifeTimeComment;
		    protected string cEvaluationNote;

		/// <summary>
		/// uIdOrQuery is the article id or a query row that holds article_id; with lLoad the
		/// article is loaded from it (from the database when an id is given).
		/// </summary>
		public TenderArticle(__Usual oProject, __Usual uIdOrQuery, __Usual uTender, bool lLoad)
			: base(IsIdQuery(uIdOrQuery) ? Functions.FromDBToInt(((SQLQuery)__Usual.ToObject(uIdOrQuery)).FieldGetByName("article_id")) : (int)uIdOrQuery, (Project)__Usual.ToObject(oProject))
		{
			cProgressComment = "";
			cConclusion = "";
			cLifeTimeComment = "";
			cEvaluationNote = "";
			// The tender is stored before Load runs because LoadPartly keys its query on
			// oTender.ID.
			oTender = (Tender)__Usual.ToObject(uTender);
			if (lLoad)
			{
				// A query row is handed on so that the fields are read from it. For a plain id,
				// null is passed and LoadPartly then runs its own query.
				Load(IsIdQuery(uIdOrQuery) ? (SQLQuery)__Usual.ToObject(uIdOrQuery) : null);
			}
		}

		/// <summary>
		/// Returns true when the value wraps an SQLQuery. The constructor uses it twice: once to
		/// pick the id and once to decide what to pass to Load.
		/// </summary>
		private static bool IsIdQuery(__Usual uIdOrQuery)
		{
			return __Usual.ToObject(uIdOrQuery) is SQLQuery;
		}
		
		public virtual string Conclusion
		{
			get
			{
				return cConclusion;
			}
			set
			{
				string value2 = value;
				// The text fields compare with StrEquals, and lHasChanged is set only on a real
				// difference.
				if( !Functions.StrEquals( value2,cConclusion ) )
				{
					cConclusion = value2;
					lHasChanged = true;
				}
			}
		}
		

		
		public virtual __Array EvaluationMatrix
		{
			get
			{
				EvaluationMatrixRecord oRecord;
				
				// Each access queries the criteria and weights stored for this article within its
				// tender, sorted by criteria name.
				SQLQuery oQuery = new SQLQuery("SELECT tem.criteria, "+
					"tem.weight "+
					"FROM tender_article_evaluation_matrix_criteria tem "+
					"WHERE tem.article_id=? AND tem.tender_id=? "+
					"ORDER BY tem.criteria", new __Array(new __Usual[]{ nID, Tender.ID }), false );
				
				__Array aReturn = new __Array();
					
				if( !oQuery.Success )
				{
					oQuery.Close();
					// Unlike Occurrences and OfferedArticles, a failed query here yields null
					// rather than an empty array, so callers must check for null.
					return null; 
				}
				
			
						
				while(!oQuery.EOF)
				{
					// The records carry only criteria and weight. The id is NIL, the value is 0
					// and the comment is empty because no per-offer values are read here.
					oRecord = new EvaluationMatrixRecord(__Usual._NIL, 
						oQuery.FieldGetByName( "criteria" ), 
						Functions.FromDBToFloat( oQuery.FieldGetByName( "weight" ) ), 
						0, "", 
						oProject);
				XSharp.RT.Functions.AAdd(aReturn, oRecord);
					
					oQuery.Skip(1);
				}
				
				oQuery.Close();
				
				return aReturn;
				}
		}
		
		

		
		public virtual string EvaluationNote
		{
			get
			{
				return cEvaluationNote;
			}
			set
			{
				string value2 = value;
				if( !Functions.StrEquals( value2,cEvaluationNote ) )
				{
					cEvaluationNote = value2;
					lHasChanged = true;
				}
			}
		}
		
		public virtual string Label
		{
			get
			{
				
				// Joins the article number and the name, e.g. "A12" and "Chair" give "A12 -
				// Chair".
				return cArticleNumber + " - " + cName;
			}
		}
		
		public virtual int Lifetime
		{
			get
			{
				return nLifetime;
			}
			set 
			{
				int value2 = value;
				if( value2 != nLifetime )
				{
					nLifetime = value2;
					lHasChanged = true;
				}
			}
		}
		
		public virtual string LifeTimeComment
		{
			get
			{
				return cLifeTimeComment;
			}
			set
			{
				string value2 = value;
				if( !Functions.StrEquals( value2,cLifeTimeComment ) )
				{
					cLifeTimeComment = value2;
					lHasChanged = true;
				}
			}
		}
		
		public override __Array Occurrences
		{
			get
			{
				
				// Rows come from purchase_occurrence for type 'tender' with this tender id and
				// project number, filtered to this article. Each row joins its room, and
				// optionally a distinct offered article of the same tender and an agreement,
				// sorted by room function number.
				SQLQuery oQuery = new SQLQuery("SELECT "+
						"r.id, "+
						"r.name, "+
						"r.room_func_no, "+
						"r.arcitect_no, "+
						"r.user_room_no, "+
						"r.description, " +
						
						"p.occurrence_id as occurrence_id, "+
						"p.equipment_list_type_id, "+
						"p.tender_quantity as quantity, "+
						"p.tender_quantity_option AS quantity_option, "+
						"p.owner, "+
						"p.quantity_id,"+
						"p.equipment_list_type_id, "+
						"oa.article_id as offered_article_id, "+
						"agreement_quantity AS aoc_quantity, " +
						"ordered_quantity as oocc_quantity, " +
						"ag.name as agreement_name, "+
						"ag.no as agreement_no , order_count , consignation_count, received_quantity  " +
						
						"FROM purchase_occurrence('tender',?,?) p " +
						" "+
						"JOIN room r ON p.room_id = r.id "+
						
						"LEFT JOIN (SELECT DISTINCT article_id, tender_id FROM offered_article) AS oa ON (p.article_id=oa.article_id AND oa.tender_id=p.tender_id) "+
						"LEFT JOIN agreement ag USING (agreement_id) " +
						
						"WHERE p.article_id=? "+
						" "+
						"ORDER BY r.room_func_no",
						new __Array(new __Usual[]{
							oTender.ID, oProject.Number, ID
						})
					);

				__Array aReturn = new __Array();
					
				if( !oQuery.Success )
				{
					oQuery.Close();
					// A failed query returns an empty array, not null.
					return aReturn;
				}
				
				Room oRoom;
				TenderOccurrence oOccurrence;
				String cAgreementName = "";
				
				while(!oQuery.EOF)
				{
					
					// The Room is built from the same row, and its name, numbers and description
					// are then set explicitly from that row's columns.
					oRoom = new Room( (int)oQuery.FieldGetByName( "id" ), oProject, oQuery, false );
					oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName( "name" ) );
					oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName( "room_func_no" ) );
					oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName( "arcitect_no" ));
					oRoom.UserRoomNumber = Functions.FromDBToString(oQuery.FieldGetByName( "user_room_no" ));
					oRoom.Description = Functions.FromDBToString(oQuery.FieldGetByName( "description" ) );
						
					
					
					// The equipment list type is looked up by id through the project's room
					// preferences manager.
					oOccurrence = new TenderOccurrence( this, oRoom, oProject, oQuery, oProject.RoomPreferencesManager.EquipmentListTypeByID( oQuery.FieldGetIntByName("equipment_list_type_id") ) );
					oOccurrence.Quantity = oQuery.FieldGetByName( "quantity" );
					oOccurrence.QuantityOption = oQuery.FieldGetByName( "quantity_option" );
					oOccurrence.Owner = Functions.FromDBToString( oQuery.FieldGetByName( "owner"));
					// The agreement text is set only when agreement_no is present. "R7" with the
					// name "Frame" gives "R7 - Frame"; an empty name gives just "R7".
					if( __Usual.__InexactNotEquals( oQuery.FieldGetByName( "agreement_no" ), __Usual._NIL ) )
					{
						cAgreementName = Functions.FromDBToString( oQuery.FieldGetByName( "agreement_name" ) );
						oOccurrence.AgreementNo = Functions.FromDBToString( oQuery.FieldGetByName( "agreement_no" ) ) + ((cAgreementName == null || cAgreementName.Length <= 0) ? "": (" - " + cAgreementName).ToString())
							;
					}
					
					// The status branches are checked in order and the first match wins. For
					// example, order_count 2, consignation_count 2 and received_quantity 5 give
					// 10, while order_count 3, consignation_count 1 and received_quantity 2 give
					// 11. When nothing was received, an ordered quantity gives 5, else an
					// agreement quantity gives 4, else an offered article id above 0 gives 3, and
					// otherwise 2.
					if( Functions.FromDBToInt( oQuery.FieldGetByName("order_count") ) == Functions.FromDBToInt( oQuery.FieldGetByName("consignation_count") ) && Functions.FromDBToInt( oQuery.FieldGetByName("received_quantity") ) > 0 )
					{
						oOccurrence.StatusIndex = 10; /* alles bestellt, alles geliefert */
					}else if( Functions.FromDBToInt( oQuery.FieldGetByName("consignation_count") ) > 0 && Functions.FromDBToInt( oQuery.FieldGetByName("received_quantity") ) > 0 )
					{
						oOccurrence.StatusIndex = 11; /* einiges bestellt/geliefert */
					}else if( __Usual.__InexactNotEquals( oQuery.FieldGetByName( "oocc_quantity" ), __Usual._NIL ) )
					{
						oOccurrence.StatusIndex = 5; /* direkt bestellt */
					}else if( __Usual.__InexactNotEquals( oQuery.FieldGetByName( "aoc_quantity" ), __Usual._NIL ) )
					{
						oOccurrence.StatusIndex = 4; /* im Rahmenvertrag bestellt */
					}else if( Functions.FromDBToInt( oQuery.FieldGetByName( "offered_article_id" ) ) > 0 )
					{
						oOccurrence.StatusIndex = 3; /* Angebot vorhanden */
					}else
					{
						oOccurrence.StatusIndex = 2;
					}
					
					
					
					XSharp.RT.Functions.AAdd(aReturn, oOccurrence);
					
					oQuery.Skip( 1 );
				}
				
				oQuery.Close();
				
				return aReturn;
			}
		}

		
		public virtual __Array OfferedArticles
		{
			get
			{
				__Array aReturn = new __Array();
				
				// Selects only top-level offered articles (part_of IS NULL) for this tender and
				// article, with supplier, manufacturer and database-computed sums. They are sorted
				// by price converted to the base currency.
				string cSql = "SELECT "+
					"oa.offered_article_id, "+
					"oa.supplier_id, "+
					"oa.manufacturer_id, "+
					"oa.tender_id, "+
					"oa.article_id, "+
					"oa.price as oa_price, "+  
					"oa.currency, "+
					"oa.article_no, " +
					"oa.article_name, " +
					"oa.article_model, " +
					"oa.fabricate, "+
					"oa.comment AS offered_comment, "+
					"oa.evaluation, "+
					"oa.alternative_to, "+
					"oa.alternative_no, "+
					"oa.oa_status, "+
					"oa.part_of, "+
					"a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, "+
					"evaluation_sum(oa.offered_article_id) AS evaluation_sum, "+
					"m.name as manufacturer_name, "+
					"offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, "+
					"value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, "+
					"present_value(oa.offered_article_id) AS present_value "+
					", o.supplier_id as supplier_id, "+
					"s.name as supplier_name "+
					"FROM offered_article oa "+
					"JOIN offer o USING (supplier_id, tender_id) "+
					"JOIN supplier s USING (supplier_id) "+
					"LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) "+
					"LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) "+
					"LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) "+
					"WHERE oa.tender_id=? AND oa.article_id=? AND oa.part_of IS NULL "+
					"ORDER BY currency_calculated_price";
				
				SQLQuery oQuery = new SQLQuery(cSql , new __Array(new __Usual[]{ 
					Tender.ID, nID} ), false );
					
				if( !oQuery.Success )
				{
					oQuery.Close();
					return aReturn;
				}
				
				Offer oOffer;
				OfferedArticle oOfferedArticle;
				
				while(!oQuery.EOF)
				{
					// Each row gets its own Offer built only from the supplier and tender ids. The
					// OfferedArticle then reads its remaining fields from the same row through
					// Load.
					oOffer = new Offer( new __Usual []{ oQuery.FieldGetByName( "supplier_id" ),
							oQuery.FieldGetByName( "tender_id" ),
							"", oProject, false} );
					
					oOfferedArticle = new OfferedArticle(Functions.FromDBToInt( oQuery.FieldGetByName( "offered_article_id") ), oProject, oOffer, this);
					oOfferedArticle.SupplierName = Functions.FromDBToString( oQuery.FieldGetByName( "supplier_name") );
					oOfferedArticle.Load(oQuery);
					
				XSharp.RT.Functions.AAdd(aReturn, oOfferedArticle);
					
					oQuery.Skip(1);
				
				}
				
				oQuery.Close();
				
				// Evaluation values are attached after this query is closed, matched to the
				// collected objects by offered_article_id.
				_LoadEvaluationMatrixValues(aReturn);
							
				return aReturn;
				
			}
		
		}
		
		public virtual Article PlannedArticle
		{
			get 
			{
				// Each access builds a new Article object for the same id; nothing is cached.
				return new Article(nID, oProject, null, true );
			}
			
		}
		
		
		public override double Price
		{
			get
			{
				return base.Price;
			}
			set 
			{
				double value2 = value;
				// Price only forwards to Article and sets no change flag here, and this class's
				// Save does not write the price.
				base.Price = value2;
			}
			
		}
		
		public virtual string ProgressComment
		{
			get
			{
				return cProgressComment;
			}
			set
			{
				string value2 = value;
				if( !Functions.StrEquals( value2,cProgressComment ) )
				{
					cProgressComment = value2;
					lHasChanged = true;
				}
			}
		}
		
		
		public virtual Tender Tender
		{
			get
			{
				return oTender;
			}
		}
		
		public virtual string TenderDescription
		{
			get
			{
				return oTender.No + " - " + oTender.Name;
			}
		}
		
		public virtual string TypeText
		{
			get
			{
				return Languages.Language.GetLang("LANG_TENDER_ARTICLE");
			}
		}

		
		/// <summary>
		/// Reads the criterion weights and the per-offer values and comments for all top-level
		/// offered articles of this article and tender, ordered by offered article and then by
		/// criterion. Each row goes to the matching OfferedArticle in the given array, which must
		/// hold OfferedArticle objects as OfferedArticles builds it.
		/// </summary>
		public virtual void _LoadEvaluationMatrixValues(__Array aOfferedArticlesArray)
		{
			
			OfferedArticle oOfferedArticle;
			int nOfferedArticleId;
			int nRecord;
			SQLQuery oQuery;
			
			
			
			string cSql = "SELECT "+
					"tem.criteria, "+
					"tem.weight, "+
					"em.value, "+
					"em.comment, "+
					"oa.offered_article_id "+
					"FROM offered_article oa " +
					"LEFT JOIN tender_article_evaluation_matrix_criteria tem ON (oa.tender_id=tem.tender_id AND oa.article_id = tem.article_id) "+
					"LEFT JOIN evaluation_matrix em ON (tem.tender_id=em.tender_id and tem.article_id=em.article_id and tem.criteria=em.criteria AND em.offered_article=oa.offered_article_id) " +
					"WHERE tem.article_id=? AND tem.tender_id=? AND oa.part_of IS NULL " +
					"ORDER BY oa.offered_article_id, tem.criteria";
				
				oQuery = new SQLQuery(cSql , new __Array(new __Usual[]{ 
					nID, oTender.ID} ), false );
					
				if( !oQuery.Success )
				{
					oQuery.Close();
					return;
				}
		
				for(uint i = 1; i <= XSharp.RT.Functions.ALen(aOfferedArticlesArray) ; i = i + 1)
				{
					oOfferedArticle = (OfferedArticle) aOfferedArticlesArray[(int)(i-1)];
					Functions.DebugOutput("OfferedArticle: ", oOfferedArticle.ID);
				}
				
				Functions.DebugOutput( oQuery.RowCount );
				string cTest = "SELECT "+
					"tem.criteria, "+
					"tem.weight, "+
					"em.value, "+
					"em.comment, "+
					"oa.offered_article_id "+
					"FROM offered_article oa " +
					"LEFT JOIN tender_article_evaluation_matrix_criteria tem ON (oa.tender_id=tem.tender_id AND oa.article_id = tem.article_id) "+
					"LEFT JOIN evaluation_matrix em ON (tem.tender_id=em.tender_id and tem.article_id=em.article_id and tem.criteria=em.criteria AND em.offered_article=oa.offered_article_id) " +
					"WHERE tem.article_id=? AND tem.tender_id=? AND oa.part_of IS NULL " +
					"ORDER BY oa.offered_article_id, tem.criteria";
				
				Functions.DebugOutput( cTest );
				while(!oQuery.EOF)
				{
					nOfferedArticleId = Functions.FromDBToInt( oQuery.FieldGetByName( "offered_article_id" ) );
					
					nRecord = 0;
					// This is a linear search for the 1-based position of the offered article
					// whose ID equals the row's id; 0 means not found. With n items in the array,
					// each row costs up to n comparisons.
					for(int i = 1; i <= (int)XSharp.RT.Functions.ALen(aOfferedArticlesArray); i = i + 1)
					{
						if( ((OfferedArticle) aOfferedArticlesArray[i-1]).ID == nOfferedArticleId )
						{
							nRecord = i;
							break;
						}
					}
					
					// An unmatched row is logged and skipped. On a match this method does not
					// skip; the query is passed to LoadEvaluationMatrixValues with its cursor on
					// that row.
					if( nRecord == 0)
					{
						Functions.DebugOutput( "ERROR: unable to find offeredarticle for item. offered_article_id, articleid, tenderid: ", nOfferedArticleId,  nID, oTender.ID );	
						oQuery.Skip(1);
					}
					else
					{
						oOfferedArticle = (OfferedArticle) aOfferedArticlesArray[nRecord-1];
					
						oOfferedArticle.LoadEvaluationMatrixValues(oQuery);
					}
				}
			
				oQuery.Close();

		}
		

		
		
		public override bool Load(SQLQuery oQueryIn)
		{
			
			// The base Article load runs first, then LoadPartly sets the article number, name and
			// price from the tender row. Load returns true even when LoadPartly returns false.
			base.Load( oQueryIn );
			
			LoadPartly( oQueryIn );
			
			return true;
		}
		
		public virtual bool LoadPartly(SQLQuery oQueryIn)
		{
			SQLQuery oQuery;
			bool lDBLoad;
			
			lDBLoad = false;
			oQuery = oQueryIn;
			
			// With no row given, the row is queried by article and tender id. Only that self-made
			// query is closed at the end; a caller's row stays open.
			if (XSharp.RT.Functions.Empty(oQueryIn))
			{
				oQuery = new SQLQuery("SELECT "+
						"a.article_func_no, "+
						"a.bim_id, "+ 
						"ta.price AS ta_price, "+
						"ta.name AS ta_name, "+
						"ta.lifetime, "+
						"ta.lifetime_comment, "+
						"ta.note, "+
						"ta.progress_comment, "+
						"ta.conclusion "+
						" FROM tender_article ta "+
						"JOIN article a USING (article_id) "+
						"WHERE ta.article_id=? AND ta.tender_id=?",
						new __Array(new __Usual[]{ nID, oTender.ID } ) );
				// When no tender_article row matches, the method returns false and the fields keep
				// their current values.
				if (!oQuery.Success || oQuery.EOF)
				{
					oQuery.Close();
					return false;
				}
				
				lDBLoad = true;
			}
				
			cArticleNumber = Functions.FromDBToString(oQuery.FieldGetByName( "article_func_no" ));
			cBimID = Functions.FromDBToString(oQuery.FieldGetByName( "bim_id" ));
			// ta_price and ta_name come from tender_article, so the tender's own price and name
			// replace the Article values.
			nPrice = Functions.FromDBToFloat(oQuery.FieldGetByName( "ta_price" ));
			nLifetime = Functions.FromDBToInt(oQuery.FieldGetByName( "lifetime" ));
			cLifeTimeComment = Functions.FromDBToString(oQuery.FieldGetByName( "lifetime_comment" ));
			cConclusion = Functions.FromDBToString(oQuery.FieldGetByName( "conclusion" ));
			cEvaluationNote = Functions.FromDBToString(oQuery.FieldGetByName( "note" ));
			cProgressComment = Functions.FromDBToString(oQuery.FieldGetByName( "progress_comment" ));
			cName = Functions.FromDBToString(oQuery.FieldGetByName( "ta_name" ));
			
			if( lDBLoad )
			{
				oQuery.Close();
			}
			
			
			return true;
		}
		
		public override bool Save()
		{
		SQLQuery oQuery;
		bool RetVal = false;
		
			// Only a changed item is written; an unchanged item reports success without running a
			// query.
			if (lHasChanged)
			{
				
				// Price and article number are not part of this update. The row is keyed by
				// article id and tender id.
				oQuery = new SQLQuery("UPDATE tender_article SET "+
										 " lifetime=?,"+
										 " lifetime_comment=?,"+
										 " note=?,"+
										 " conclusion=?, "+
										 "progress_comment=?,"+
										 " name=?"+
										 " WHERE article_id=? AND tender_id=?",
										 new __Array(new __Usual[]{ 
											nLifetime, cLifeTimeComment, cEvaluationNote, cConclusion, cProgressComment, cName, nID, oTender.ID
										 }), new __Array(new __Usual[]{ true, true, true, true, true, true, false, false } )  );
				
				
				RetVal = oQuery.Success;
				lHasChanged = false;
				oQuery.Close();
			}else{
					RetVal = true;
				}
				
			
			return RetVal;
		}
		
		
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cOptFlagNo" })]
		public virtual __Usual SaveDynamicFieldData(params __Usual[] Args)
		{
			return true;
		}
	
	}
}
