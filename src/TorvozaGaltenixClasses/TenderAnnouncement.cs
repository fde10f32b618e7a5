/*
 * Holds one announcement row of a tender and writes it to the tender_announcement table. The
 * constructor passes the id and project to DBItem, and it stores the tender id and an optional
 * Tender object. The setters mark the item changed only when a value really differs. Save picks
 * insert, delete or update from the lNew and lDeleted flags, and a new row first takes its id from
 * a database sequence. After a successful insert the given Tender is locked and saved, so a new
 * announcement needs a non-null Tender object.
 */
using System.Linq;
using XSharp;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
/////////////////////////////////////////////////////////////////////////////
// CLASS TENDERANNOUNCEMENT.
// DB-Artikel. Tabelle tender_announcement.
/////////////////////////////////////////////////////////////////////////////
	    public class TenderAnnouncement : DBItem
	    {
	    	/// <summary>An announcement of a tender (the tender object may be left out); id 0 makes a new one.</summary>
	    	public TenderAnnouncement(XSharp.__Usual nId, XSharp.__Usual nTenderId, XSharp.__Usual oProject, Tender oTender = null)
	    		: base(Library_XSharp.Functions.FromDBToInt(nId), (Project)XSharp.__Usual.ToObject(oProject))
	    	{
	    		// FromDBToInt turns the raw caller or database value into an int. The tender id is
	    		// kept even when no Tender object is passed.
	    		this.nTenderId = Library_XSharp.Functions.FromDBToInt(nTenderId);
	    		this.oTender = oTender;
	    		// Announcer and reference start as empty strings, so an unsaved item is written
	    		// with blank text rather than null.
	    		this.cAnnouncer = "";
	    		this.cReference = "";
	    	}

		   protected string cAnnouncer;
		   protected string cReference;
		   protected int nTenderId;
		   protected __Date dAnnouncementDate;
		   protected Tender oTender;
		   
		   public virtual __Date AnnouncementDate
		   {
				get
				{
					return dAnnouncementDate;
				}
				set 
				{
					__Date value2 = value;
					// Comparing first means that assigning the same date leaves lHasChanged as it
					// was.
					if( dAnnouncementDate != value2 )
					{
						dAnnouncementDate = value2;
						lHasChanged = true;
					}
				}
		   }
		   
		   public virtual string Announcer
		   {
				get
				{
					return cAnnouncer;
				}
				set 
				{
					string value2 = value;
					if( cAnnouncer != value2 )
					{
						cAnnouncer = value2;
						lHasChanged = true;
					}
				}
		   }
		   
		   public virtual __Array Announcers
		   {
				get
				{
					
					// Each access reads every row of tender_announcers sorted by name and collects
					// only the name column. It does not depend on this item's own fields, and it
					// gives an empty array when the query fails or finds no rows.
					SQLQuery oQuery = new SQLQuery("" +
						"SELECT * " +
						"FROM tender_announcers " +
						"ORDER BY name" +
					"", new __Array(), false);
					
					__Array aReturn = new __Array();
					
					if( !oQuery.Success )
					{
						oQuery.Close();
						return new __Array();
					}
					
					while( !oQuery.EOF )
					{
						XSharp.RT.Functions.AAdd(aReturn, oQuery.FieldGetByName( "name" ));
						oQuery.Skip( 1 );
					}
					
					oQuery.Close();
						
					return aReturn;
				}
		   }
		   
		   public virtual string Reference
		   {
				get
				{
					return cReference;
				}
				set 
				{
					string value2 = value;
					if( cReference != value2 )
					{
						cReference = value2;
						lHasChanged = true;
					}
				}
		   }
		   
		   public virtual int TenderId
		   {
				get
				{
					return nTenderId;
				}
				set 
				{
					int value2 = value;
					if( nTenderId != value2 )
					{
						nTenderId = value2;
						lHasChanged = true;
					}
				}
		   }
		
		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}
		
		public override bool Save()
		{
		SQLQuery oQuery;
		
			// The order of the branches matters: an item that is both new and deleted takes the
			// insert branch, not the delete branch.
			if (lNew)
			{
				// The id is drawn from the named sequence before the insert, so nID is set for the
				// INSERT and stays on the item afterwards.
				oQuery  = new SQLQuery("SELECT nextval(?)",new __Array(new __Usual[] {"supplier_contact_id_seq"}));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				nID = Functions.FromDBToInt(oQuery.FieldGet(1));
				oQuery.Close();
					
				oQuery = new SQLQuery("INSERT INTO tender_announcement ("+
										"announcement_id,"+
										"tender_id,"+
										"announcer,"+
										"reference,"+
										"announcement_date"+
										") VALUES (?,?,?,?,?)"+
					"",new __Array(new __Usual[]{
						nID,
						nTenderId,
						cAnnouncer,
						cReference,
						dAnnouncementDate
					}),new __Array(new __Usual[]{false,false,true,true,true}) );
				
				// The tender is locked and saved only when the insert succeeded. Its own Save
				// result does not affect this method's return value.
				if (oQuery.Success)
				{
					oTender.Locked = true;
					oTender.Save();
				}
			}
			else if (lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM tender_announcement WHERE announcement_id = ?", new __Array(new __Usual[]{nID}), false);
			}
			else
			{
				oQuery = new SQLQuery("UPDATE tender_announcement SET "+
											"announcer=?,"+
											"reference=?,"+
											"announcement_date=?"+
											" WHERE announcement_id=?"+
					"", new __Array(new __Usual[]{
						cAnnouncer,
						cReference,
						dAnnouncementDate,
						nID
					}), new __Array(new __Usual[]{true,true,true,false}));
			}
			
		// The query from whichever branch ran decides the result. On success the item counts as
		// stored and unchanged; on failure lNew and lHasChanged keep their values, so a later Save
		// takes the same branch again.
		bool RetVal = oQuery.Success;
			oQuery.Close();
			
			
			if (RetVal)
			{
				lNew = false;
				lHasChanged = false;
				
			}
				
			return RetVal;
		}
		
	}
}
