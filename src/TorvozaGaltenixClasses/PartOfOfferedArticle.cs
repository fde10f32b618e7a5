/*
 * An offered article that is a component of another. It keeps the parent's id in nPartOf, which
 * the constructor sets and each successful Load then overwrites from the part_of column.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Domain.Services;
	using Torvoza.Galtenix.ORM;
	using static Library_XSharp.Functions;

	/// <summary>
	/// A OfferedArticle which is part of another one.
	/// </summary>
	public class PartOfOfferedArticle : OfferedArticle
	{
		/// <summary>
		/// Price loading is skipped and always reports success.
		/// </summary>
		public override bool _LoadPrices(SQLQuery oQuery)
		{
			return true;	
		}
		
		public PartOfOfferedArticle(int nId, Project oProject, Offer oOffer, Article oTenderArticle, int nPartOfId) : 
				base( nId,  oProject,  oOffer,  oTenderArticle)
		{
			nPartOf = nPartOfId;	
		}
		
		public override bool Load(SQLQuery oQuery)
		{
			if (!base.Load(oQuery))
			{
				return false;
			}
			nPartOf			= FromDBToInt(oQuery.FieldGetByName("part_of"));	
			return true;	
		}
		
	}
}
