/*
 * Builds the level items of a project's tender tree. Query lists the project's tenders with their
 * parent structure id, ordered by parent, number and name, and Create turns one row of that query
 * into a Tender.
 */
using System;
using XSharp;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	   public class TenderLevelItemFactory : LevelItemFactory
	   {
		
		
		
		   public override String Query
		   {
				get
				{
					return "SELECT tender_id as id, tender_structure_id as parent, name, tender_no FROM tender WHERE project_id=? ORDER BY parent, tender_no, name";
				}
		   }
		   
		    public override LevelItem Create(SQLQuery oQuery, Project oProject)
				{
				// An empty or missing query row gives null instead of a Tender.
				if (XSharp.RT.Functions.Empty(oQuery))
				{
					return null;
				}
				
				return new Tender( oQuery.FieldGetByName( "id" ),
					Functions.FromDBToString(oQuery.FieldGetByName( "name" )),
					oQuery.FieldGetByName( "parent" ),
                     oProject,
					Functions.FromDBToString(oQuery.FieldGetByName( "tender_no" ))
					);
				
		    }
		   
		
	
	}
}
