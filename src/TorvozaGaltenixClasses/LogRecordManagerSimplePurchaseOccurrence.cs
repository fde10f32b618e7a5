/*
 * Narrows a purchase log to a single purchase occurrence. It adds an occurrence-id condition to
 * the caller's search restriction, labelled with the article and room numbers.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimplePurchaseOccurrence : LogRecordManagerSimpleLogs
    {
		public LogRecordManagerSimplePurchaseOccurrence(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


        public override bool LimitToObject(
            Object oLimitToObject,
            SearchViewWindowResult oRestriction,
            bool lRestrictionAdded)
        {
            // Returns false for any other object. Unlike the standard-room and zone managers,
            // lRestrictionAdded is not consulted, so every matching call appends the condition.
            if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)global::h._purchaseoccurrence))
            {
                PurchaseOccurrence oPurchaseOccurrence = (PurchaseOccurrence)oLimitToObject;
                DBItem dbItem = oPurchaseOccurrence.Item;
                string cTenderArticleNumber = "";
                // A tender article shows its own ArticleNumber. Any other item is cast to
                // OfferedArticle and shows its TenderArticleNumber, so any other item type makes
                // the cast throw.
                if (XSharp.RT.Functions.IsInstanceOf(dbItem, (string)global::h._tenderarticle))
                {
                    TenderArticle oTA = (TenderArticle)dbItem;
                    cTenderArticleNumber = Languages.Language.GetLang("LANG_ARTICLE") + ": " + oTA.ArticleNumber + " " + Languages.Language.GetLang("LANG_ROOM") + ": " + oPurchaseOccurrence.Room.RoomFunctionNumber;
                }
                else
                {
                    OfferedArticle oOA = (OfferedArticle)dbItem;
                    cTenderArticleNumber = Languages.Language.GetLang("LANG_ARTICLE") + ": " + oOA.TenderArticleNumber + " " + Languages.Language.GetLang("LANG_ROOM") + ": " + oPurchaseOccurrence.Room.RoomFunctionNumber;
                }
                // Field and operator labels are empty, so the visible text is only the
                // LANG_ARTICLE and LANG_ROOM captions followed by the two numbers.
                oRestriction.AddWhereCondition("AND", "log.occurrence_id=?", new __Array(new __Usual[] { oPurchaseOccurrence.OccurrenceId }), "", "", cTenderArticleNumber);
                return true;
            }
            else return false;
        }
    }
}
