/*
 * Holds one evaluation criterion of an offered article: its name, weight, score and comment. The
 * constructor converts raw database values. The setters raise lHasChanged only when a value really
 * differs. Save then picks INSERT, DELETE or UPDATE from the lNew, lDeleted and lHasChanged flags.
 * A score of zero together with an empty comment counts as "no entry", so such a row is deleted or
 * never inserted.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class EvaluationMatrixRecord : DBRecord
	{
		/// <summary>One criterion of an offered article's evaluation: criterion (the name), weight, value (score) and comment.</summary>
		public EvaluationMatrixRecord(XSharp.__Usual oOfferedArticle, XSharp.__Usual cCriteria, XSharp.__Usual nWeight, XSharp.__Usual nValue, XSharp.__Usual cComment, Project oProject)
			: base(0, oProject)
		{
			// The offered article is unwrapped from the usual and cast. Save later reads its ID,
			// ArticleId and TenderId, so it must be an OfferedArticle and not empty.
			this.oOfferedArticle = (OfferedArticle)XSharp.__Usual.ToObject(oOfferedArticle);
			this.cName = Library_XSharp.Functions.FromDBToString(cCriteria);
			this.nWeight = Library_XSharp.Functions.FromDBToFloat(nWeight);
			this.nValue = Library_XSharp.Functions.FromDBToFloat(nValue);
			this.cComment = Library_XSharp.Functions.FromDBToString(cComment);
		}

		protected __Float nWeight;
		protected OfferedArticle oOfferedArticle;
		protected System.String cComment;
		protected __Float nValue;

		public virtual string Comment
		{
			get
			{
				return cComment;
			}
			set
			{
				// StrEquals keeps an unchanged comment from marking the record dirty, so Save does
				// not issue a needless UPDATE.
				if (!Library_XSharp.Functions.StrEquals(cComment, value))
				{
					cComment = value;
					lHasChanged = true;
				}
			}
		}

		public virtual OfferedArticle OfferedArticle
		{
			get
			{
				return oOfferedArticle;
			}
		}

		public virtual __Float Sum
		{
			get
			{
				// This is the weighted score and is computed on each read, not stored. For
				// example, a value of 4 and a weight of 2.5 give 10.
				return nValue * nWeight;
			}
		}

		public virtual __Float Value
		{
			get
			{
				// Only the returned value goes through FloatFormat with one decimal. The stored
				// nValue, which Save and Sum use, is left unchanged.
				return XSharp.RT.Functions.FloatFormat(nValue, -1, 1);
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

		public virtual __Float Weight
		{
			get
			{
				return nWeight;
			}
		}

		public override bool Load(global::SQLQuery oQuery)
		{
			// This loads nothing and always reports failure. A record gets its data only through
			// the constructor.
			return false;
		}

		public override bool Save()
		{
			global::SQLQuery oQuery;
			// A zero score with an empty comment means the criterion has been cleared. Such a
			// record is flagged for deletion before the branch below is chosen.
			if (XSharp.RT.Functions.Empty(nValue) && XSharp.RT.Functions.Empty(cComment))
			{
				lDeleted = true;
			}
			if (lNew)
			{
				// A new record that is still empty is not inserted. It stays new and returns true,
				// so a later Save with content inserts it.
				if (!XSharp.RT.Functions.Empty(nValue) || !XSharp.RT.Functions.Empty(cComment))
				{
					oQuery = new global::SQLQuery("INSERT INTO evaluation_matrix (offered_article, article_id, tender_id, criteria, value, comment) VALUES (?,?,?,?,?,?)",
						new __Array(new __Usual[] { oOfferedArticle.ID, oOfferedArticle.ArticleId, oOfferedArticle.TenderId, cName, nValue, cComment }), false);
					if (!oQuery.Success)
					{
						oQuery.Close();
						return false;
					}
					lNew = false;
					lDeleted = false;
					oQuery.Close();
				}
			}
			else if (lDeleted)
			{
				// Rows are keyed by offered article plus criterion name. Resetting lNew afterwards
				// lets the same object be inserted again if it is filled in later.
				oQuery = new global::SQLQuery("DELETE FROM evaluation_matrix WHERE offered_article=? AND criteria=?",
					new __Array(new __Usual[] { oOfferedArticle.ID, cName }), false);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
				lNew = true;
				lDeleted = false;
			}
			else if (lHasChanged)
			{
				// Only the value and the comment are updated. The criterion name and the article
				// are the key and never change here.
				oQuery = new global::SQLQuery("UPDATE evaluation_matrix SET value=?, comment=? WHERE offered_article=? AND criteria=?",
					new __Array(new __Usual[] { nValue, cComment, oOfferedArticle.ID, cName }), false);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
			}
			lHasChanged = false;
			return true;
		}
	}

}
