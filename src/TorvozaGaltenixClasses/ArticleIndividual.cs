/*
 * Represents one individually tracked article occurrence, holding number, note, barcode,
 * alternative ID, owner and serial number on top of a purchase occurrence. Load fills the fields
 * from a query row, and the setters raise lHasChanged only on a real change. Save turns the
 * deleted and changed flags into a DELETE or UPDATE on article_individual. After an update it
 * re-reads the composed article number so the read-only ArticleNo matches the stored row.
 */
#pragma warning disable 1591

using System;
using XSharp;

namespace Torvoza.Galtenix.Classes 
{
	public class ArticleIndividual : PurchaseOccurrence
	{

		protected Int32 nTenderId;
		protected string cNo;
		protected string cNote;
		protected string cBarCode;
		/// <summary>
		/// cArticleNo has no setter; it is filled only by Load and by the re-read at the end of
		/// Save.
		/// </summary>
		protected string cArticleNo;
		protected string cAlternativID;
		protected string cSerialNo;

		public virtual string AlternativID 
		{ 
			get 
			{ 
				return cAlternativID;
			}
			set 
			{ 
				string a;
				a = value;
				// StrEquals decides whether anything changed; assigning the same text leaves
				// lHasChanged untouched, so Save skips the UPDATE.
				if (!Library_XSharp.Functions.StrEquals(a, cAlternativID))
				{
					cAlternativID = a;
					lHasChanged = true;
				}
			}
		}
		public virtual string ArticleNo 
		{ 
			get 
			{ 
				return cArticleNo;
			}
		}
		public virtual string BarCode 
		{ 
			get 
			{ 
				return cBarCode;
			}
			set 
			{ 
				string a;
				a = value;
				if (!Library_XSharp.Functions.StrEquals(a, cBarCode))
				{
					cBarCode = a;
					lHasChanged = true;
				}
			}
		}
		public virtual string No 
		{ 
			get 
			{ 
				return cNo;
			}
			set 
			{ 
				string a;
				a = value;
				if (!Library_XSharp.Functions.StrEquals(a, cNo))
				{
					cNo = a;
					lHasChanged = true;
				}
			}
		}
		public virtual string Note 
		{ 
			get 
			{ 
				return cNote;
			}
			set 
			{ 
				string a;
				a = value;
				if (!Library_XSharp.Functions.StrEquals(a, cNote))
				{
					cNote = a;
					lHasChanged = true;
				}
			}
		}
		public virtual string SerialNo 
		{ 
			get 
			{ 
				return cSerialNo;
			}
			set 
			{ 
				string a;
				a = value;
				if (!Library_XSharp.Functions.StrEquals(a, cSerialNo))
				{
					cSerialNo = a;
					lHasChanged = true;
				}
			}
		}

		public ArticleIndividual(DBItem oItem, DBItem oOccursIn, Project oProject, SQLQuery oQuery)

			: base(oItem, oOccursIn, oProject, oQuery, null)
		{
				// Any text field still null after the base constructor becomes an empty string, so
				// getters and the Save parameters never carry null.
				this.cNo = this.cNo ?? "";
				this.cNote = this.cNote ?? "";
				this.cBarCode = this.cBarCode ?? "";
				this.cArticleNo = this.cArticleNo ?? "";
				this.cAlternativID = this.cAlternativID ?? "";
				this.cSerialNo = this.cSerialNo ?? "";
		}

		public override bool Load(SQLQuery oQuery)
		{

			// nID is overwritten with the individual key, which the DELETE and UPDATE in Save use
			// in their WHERE clauses.
			this.nID = (int)oQuery.FieldGetByName("individual_id");
			this.cNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("ai_no"));
			this.cBarCode = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("barcode"));
			this.cNote = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("note"));
			this.cArticleNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_individual_no"));
			this.cAlternativID = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("alt_id"));
			this.cOwner = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("owner"));
			this.cSerialNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("serial_no"));
			this.StatusIndex = 99;

			return true;
		}


		public override bool Save()
		{

			// A new individual is not inserted: Save prints a notice and reports success without
			// writing.
			if (lNew)
			{
				XSharp.RT.Functions.QOut("ArticleIndividual:Save new NA");
				return true;
			}

			SQLQuery oQuery;

			// Deletion is checked before changes, so a deleted item never has its pending edits
			// written.
			if (lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM article_individual WHERE individual_id=?", new __Array(new __Usual[] { nID }));

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
				return true;
			}

			if (lHasChanged)
			{
				

				__Array pars;
				pars = new __Array(new __Usual[] {
					cNo,
					cNote,
					cBarCode,
					cAlternativID,
					cOwner,
					cSerialNo,
					nID
				});

				// The third array has one flag per parameter, in the same order as pars.
				oQuery = new SQLQuery("UPDATE article_individual SET " +
					"no=?, " +
					"note=?, " +
					"barcode=?, " +
					"alt_id=?, " +
					"owner=?, " +
					"serial_no=? "+
					"WHERE individual_id=?",
					pars,
					new __Array(new __Usual[] {true, true, true, true, true, true, false}));

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();

				// Update gui instance
				oQuery = new SQLQuery("SELECT " +
					"article_func_no||'.'||ai.no "+
					"FROM article_individual ai "+
					"JOIN purchase_occurrence p USING (occurrence_id) "+
					"LEFT JOIN article a USING (article_id) "+
					"WHERE individual_id=? ",
					new __Array(new __Usual[] {nID}));
				// The combined number is article_func_no, a dot and the item's no; for example A12
				// and 3 give A12.3.
				cArticleNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGet(1));
				oQuery.Close();

				// The flag is cleared only after the UPDATE succeeded; a failed UPDATE returns
				// false with lHasChanged still set, so a later Save tries again.
				lHasChanged = false;
			}

			return true;
		}

	}
}
