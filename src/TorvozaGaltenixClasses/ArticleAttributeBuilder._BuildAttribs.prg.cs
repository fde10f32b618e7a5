/*
 * Builds the ordered array of column descriptors that describe an article: direct table columns,
 * lookup-backed columns, computed subqueries, purchase-occurrence totals, audit columns and one
 * name/code pair per classification type read from the database. Which descriptors are added
 * depends on the user's CanSeePrice right, the project's IsShowNKKN and IsShowNS3420ForArticle
 * flags, and the FilterPurchaseData setting, which picks the purchase join and so must be set
 * before the call. Most descriptors are marked not importable. Tender group and the two yes/no
 * columns instead get a SimpleImportAttribute, and the tender group one draws on the TenderGroups
 * lookup.
 */
namespace Torvoza.Galtenix.Classes
{
	using System;
	using XSharp;
	using XSharp.RT;

	public partial class ArticleAttributeBuilder : AttributeBuilder 
	{	
		internal override XSharp.__Array _BuildAttribs()
		{
			#pragma warning disable 219
			// After each AAdd the descriptor just created stays in oAttr or oAttrBasic, so flags
			// such as CanImportAttribute or CustomImportAttribute can be set on it.
			AllAttribInfo oAttr;
			AllAttribInfoBasic oAttrBasic;
			// Holds the default symbol until the first assignment further down, so the tender
			// group code descriptor added before that point receives an empty symbol.
			XSharp.__Symbol symName = default(XSharp.__Symbol);
			int nAttr;
			string  cCaption = "";
			string  cSql = "";
			string  cData = "";
			string  cJoin = "";
			string  cPrefix = "";
			string  cClassificationTypeName = "";
			XSharp.__Array aResult;
			XSharp.__Array aFilters;
			SQLQuery oQuery;
			int      nId;
			#pragma warning restore 219
			// Most descriptors receive nAttr as this argument, while some pass a literal 2 or 3 in
			// the same position.
			nAttr = 3;
			aResult = new XSharp.__Array(new XSharp.__Usual[0]);
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_ARTICLE_NO"), 1, h._articlenumber, 10, "CP", "XX.article_func_no", "article_func_no", nAttr));
			oAttrBasic.CanImportAttribute = false;
			Functions.AAdd(aResult, new AllAttribInfoBasic(Languages.Language.GetLang("LANG_NAME"), 3, h._name, 28, "C", "XX.name", "", nAttr));
			Functions.AAdd(aResult, new AllAttribInfoBasic(Languages.Language.GetLang("LANG_BIM_ID"), 4, h.__bimid, 10, "C", "XX.bim_id", "", nAttr));
			// Price columns are added only for users allowed to see prices. The same check guards
			// the aggregated purchase prices further down.
			if (oProject.User.CanSeePrice)
			{
				Functions.AAdd(aResult, new AllAttribInfoBasic(Languages.Language.GetLang("LANG_BUDGET_PRICE"), 3, h._price, 10, "P", "XX.price", "", nAttr));
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_PRICE_DATE"), 4, h._pricedate, 10, "D", "XX.price_date", "", nAttr));
				oAttrBasic.CanImportAttribute = false;
				Functions.AAdd(aResult, new AllAttribInfoBasic(Languages.Language.GetLang("LANG_PRICE_COMMENT"), 4, h._pricecomment, 14, "C", "XX.price_comment", "", nAttr));
			}
			Functions.AAdd(aResult, new AllAttribInfoBasic(Languages.Language.GetLang("LANG_REFERENCE"), 4, h._pricereference, 10, "C", "XX.price_reference", "", nAttr));
			// These two descriptors take a lookup list in the next-to-last argument. Reading
			// BudgetGroups runs its query on first access if the cache is empty.
			Functions.AAdd(aResult, new AllAttribInfo(Languages.Language.GetLang("LANG_RESPONSIBILITY") + ": " + Languages.Language.GetLang("LANG_RESPONSIBILITY"), nAttr, 3, h._responsibility, 0, default(XSharp.__Symbol), XSharp.__Usual._NIL, 6, "S", "XX.responsibility", "", "", false, null, oProject.ArticleResponsibility, 3));
			Functions.AAdd(aResult, new AllAttribInfo(Languages.Language.GetLang("LANG_BUDGET") + ": " + Languages.Language.GetLang("LANG_CODE"), nAttr, 3, h._budgetgroup, 0, default(XSharp.__Symbol), XSharp.__Usual._NIL, 6, "S", "XX.budget_group", "", "", false, null, BudgetGroups, 3));
			// The name is computed by the database function tendergroup_name, so it cannot be
			// imported directly. Import goes through the code descriptor that follows.
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_TENDER_GROUP"), 4, h._tenderleveltext, 10, "C", "tendergroup_name(XX.tender_id)", "tender_group", nAttr));
			oAttrBasic.CanImportAttribute = false;
			cCaption = Languages.Language.GetLang("LANG_TENDER_GROUP") + ": " + Languages.Language.GetLang("LANG_CODE");
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(cCaption, nAttr, 4, symName, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "C", "tendergroup_no(XX.tender_id)", "tender_group_no", "", false, new XSharp.__Array(new XSharp.__Usual[0]), null, 2));
			// The import value is written to h._tenderlevel and checked against TenderGroups. That
			// list holds {number, level_id} pairs.
			oAttr.CustomImportAttribute = new SimpleImportAttribute(cCaption, h._tenderlevel, "S", oProject, TenderGroups);
			// The displayed value uses the text symbol (_biptext), while the custom import
			// attribute writes the logical value to h._bip. The to-be-drawn pair below follows the
			// same pattern.
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_BIP"), 3, h._biptext, 5, "L", "XX.bip", "bip", nAttr));
			oAttrBasic.CustomImportAttribute = new SimpleImportAttribute(Languages.Language.GetLang("LANG_BIP"), h._bip, "L", oProject);
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_TO_BE_DRAWN"), 4, h._tobedrawntext, 5, "L", "XX.to_be_drawn", "to_be_drawn", nAttr));
			oAttrBasic.CustomImportAttribute = new SimpleImportAttribute(Languages.Language.GetLang("LANG_TO_BE_DRAWN"), h._tobedrawn, "L", oProject);
			// The NKKN code comes from XX, while name and description come from columns qualified
			// with alias n and pass 2 instead of nAttr. None of the three can be imported.
			if (oProject.IsShowNKKN)
			{
				cPrefix = Languages.Language.GetLang("LANG_NKKN") + " ";
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(cPrefix + Languages.Language.GetLang("LANG_CODE"), 4, h._nkkngroupid, 8, "C", "XX.nkkn_group", "", nAttr));
				oAttrBasic.CanImportAttribute = false;
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(cPrefix + Languages.Language.GetLang("LANG_NAME"), 4, h._nkkngroup, 8, "C", "n.name", "nkkn_name", 2));
				oAttrBasic.CanImportAttribute = false;
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(cPrefix + Languages.Language.GetLang("LANG_DESCRIPTION"), 4, h._nkkndescription, 8, "C", "n.description", "nkkn_description", 2));
				oAttrBasic.CanImportAttribute = false;
			}
			Functions.AAdd(aResult, new AllAttribInfoBasic(Languages.Language.GetLang("LANG_NOTE"), 4, h._note, 14, "C", "XX.spesification_note", "", nAttr));
			// All four NS3420 columns appear only when the project enables NS3420 for articles,
			// and none can be imported.
			if (oProject.IsShowNS3420ForArticle)
			{
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Languages.Language.GetLang("LANG_CODE"), 4, h._ns3420code, 8, "C", "XX.ns3420_code", "", nAttr));
				oAttrBasic.CanImportAttribute = false;
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Languages.Language.GetLang("LANG_NS_RUNNO"), 4, h._ns3420postno, 8, "C", "XX.ns3420_runno", "", nAttr));
				oAttrBasic.CanImportAttribute = false;
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Languages.Language.GetLang("LANG_NS_TEXT"), 4, h._ns3420text, 12, "C", "XX.ns3420_text", "", nAttr));
				oAttrBasic.CanImportAttribute = false;
				Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_MIDAFEN_NS3420") + " - " + Languages.Language.GetLang("LANG_NS_SUB_TEXT"), 4, h._ns3420subtext, 12, "C", "XX.ns3420_sub_text", "", nAttr));
				oAttrBasic.CanImportAttribute = false;
			}
			// Three computed columns follow, each a correlated subquery with no join and an empty
			// filter array. This one counts rows in article_sub_article whose parent is the
			// article.
			cCaption = Languages.Language.GetLang("LANG_NUMBER_OF_SUB_ARTICLES");
			symName = h._nosubarticles;
			cSql = "(select count(*) from article_sub_article sub where sub.parent_id = XX.article_id)";
			cData = "YYno_sub_articles";
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(cCaption, nAttr, 4, symName, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "I", cSql, cData, "", false, new XSharp.__Array(new XSharp.__Usual[0]), null, 2));
			oAttr.CanImportAttribute = false;
			cCaption = Languages.Language.GetLang("LANG_HAS_DOCUMENTS");
			symName = h._nosubdocs;
			// count(*) > 0 turns the file count into a boolean. For example, 0 mapped files gives
			// false and 3 gives true.
			cSql = "(select count(*) > 0 from article_file_map file where file.article_id = XX.article_id)";
			cData = "YYno_docs";
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(cCaption, nAttr, 4, symName, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "L", cSql, cData, "", false, new XSharp.__Array(new XSharp.__Usual[0]), null, 2));
			oAttr.CanImportAttribute = false;
			// With filtering on, occurrences are grouped per article and offered article, and both
			// offered ids are COALESCEd to 0 so a null matches a null. For example, an article
			// with a null offered_article_id joins the ao row (article_id, null). Without
			// filtering, occurrences are grouped by article_id alone.
			if (lFilterPurchaseData)
			{
				cJoin = "(SELECT article_id, offered_article_id, sum(gross_quantity) AS quantity, sum(gross_quantity) AS gross, sum(net_quantity) AS net, sum(planned_gross_price) AS gross_price, sum(planned_net_price) AS net_price, sum(existing_quantity) AS existing, max(case when occurrence_id IS NOT NULL then 1 else 0 END) AS to_tender from purchase_occurrence(?,?,?) group by 1,2) ao ON (ao.article_id=a.article_id  AND COALESCE(ao.offered_article_id,0)=COALESCE(a.offered_article_id,0))";
			}
			else
			{
				cJoin = "(SELECT article_id, sum(gross_quantity) AS quantity, sum(gross_quantity) AS gross, sum(net_quantity) AS net, sum(planned_gross_price) AS gross_price, sum(planned_net_price) AS net_price, sum(existing_quantity) AS existing, max(case when occurrence_id IS NOT NULL then 1 else 0 END) AS to_tender from purchase_occurrence(?,?,?) group by 1) ao ON (XX.article_id = ao.article_id)";
			}
			
			// This array has three values, the same number as the ? parameters of
			// purchase_occurrence(?,?,?) in cJoin. It is shared by every purchase descriptor
			// below.
			aFilters = new XSharp.__Array(new XSharp.__Usual[] { "article-occurence-type", "article-occurence-restriction", oProject.Number });
			Functions.AAdd(aResult, new AllAttribInfoSearchSeparator(new XSharp.__Usual[0]));
			// Every purchase descriptor uses the same cJoin and aFilters. COALESCE makes an
			// article with no ao row show 0 instead of null.
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(Languages.Language.GetLang("LANG_QUANTITY_GROSS"), nAttr, 4, h._ao_gross, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "I", "COALESCE(ao.gross,0)", "ao_gross", cJoin, true, aFilters, null, 2));
			oAttr.CanImportAttribute = false;
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(Languages.Language.GetLang("LANG_QUANTITY_NET"), nAttr, 4, h._ao_net, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "I", "COALESCE(ao.net,0)", "ao_net", cJoin, true, aFilters, null, 2));
			oAttr.CanImportAttribute = false;
			if (oProject.User.CanSeePrice)
			{
				Functions.AAdd(aResult, oAttr = new AllAttribInfo(Languages.Language.GetLang("LANG_GROSS_PRICE"), nAttr, 4, h._ao_gross_price, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 10, "P", "COALESCE(ao.gross_price,0)", "ao_gross_price", cJoin, true, aFilters, null, 2));
				oAttr.CanImportAttribute = false;
				Functions.AAdd(aResult, oAttr = new AllAttribInfo(Languages.Language.GetLang("LANG_NET_PRICE"), nAttr, 4, h._ao_net_price, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 10, "P", "COALESCE(ao.net_price,0)", "ao_net_price", cJoin, true, aFilters, null, 2));
				oAttr.CanImportAttribute = false;
			}
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(Languages.Language.GetLang("LANG_EXSITING_QUANTITY"), nAttr, 4, h._ao_existing_quantity, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "I", "COALESCE(ao.existing,0)", "ao_existing_quantity", cJoin, true, aFilters, null, 2));
			oAttr.CanImportAttribute = false;
			// to_tender is the max of a 1/0 per occurrence, so it is 1 when any occurrence id in
			// the group is non-null. The descriptor is configured before AAdd, and the CASE form
			// is used for search selects instead of the comparison expression.
			oAttr = new AllAttribInfo(Languages.Language.GetLang("LANG_HAS_OCCURRENCE_IN_TENDER"), nAttr, 4, h._ao_to_tender, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "L", "(COALESCE(ao.to_tender, 0) = 1)", "ao_to_tender", cJoin, true, aFilters, null, 2);
			oAttr.cSpesialSelectForSearchSelect = "CASE WHEN COALESCE(ao.to_tender,0) = 1 THEN TRUE ELSE FALSE END";
			oAttr.CanImportAttribute = false;
			Functions.AAdd(aResult, oAttr);
			cCaption = Languages.Language.GetLang("LANG_STD_OCCURENCES");
			symName = h._hasoccurrencesintemplate;
			cSql = "(select count(*) > 0 from article_std_room_quantity std_qty where std_qty.article_id = XX.article_id)";
			cData = "YYhas_occurrences_in_template";
			Functions.AAdd(aResult, oAttr = new AllAttribInfo(cCaption, nAttr, 4, symName, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 8, "L", cSql, cData, "", false, new XSharp.__Array(new XSharp.__Usual[0]), null, 2));
			oAttr.CanImportAttribute = false;
			// The created and changed columns pass 3 instead of nAttr. The changed values come
			// from the newest log_article row for the article, ordered by time descending, and
			// give null when the article has no log row.
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_CREATED"), 4, h._created, 10, "DT", "XX.created", "", 3));
			oAttrBasic.CanImportAttribute = false;
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_CREATED_BY"), 4, h._createdby, 10, "C", "XX.created_by", "", 3));
			oAttrBasic.CanImportAttribute = false;
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_CHANGED"), 4, h._changed, 10, "DT", "(SELECT time FROM log_article WHERE article_id=XX.article_id ORDER BY time DESC LIMIT 1)", "article_changed", 3));
			oAttrBasic.CanImportAttribute = false;
			Functions.AAdd(aResult, oAttrBasic = new AllAttribInfoBasic(Languages.Language.GetLang("LANG_CHANGED_BY"), 4, h._changedby, 10, "C", "(SELECT username FROM log_article WHERE article_id=XX.article_id ORDER BY time DESC LIMIT 1)", "article_changed_by", 3));
			oAttrBasic.CanImportAttribute = false;
			// Classification types are read on every call, not cached, so descriptors for newly
			// added types appear the next time the array is built.
			oQuery = new SQLQuery("SELECT * FROM classification_type ct WHERE ct.is_type_classification = TRUE", new XSharp.__Array(new XSharp.__Usual[0]));
			if (oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					nId = oQuery.FieldGetIntByName("id");
					cClassificationTypeName = oQuery.FieldGetStringByName("name");
					// The type id is embedded in the aliases so several types can be joined side
					// by side, for example id 7 gives ac_7 and ce_7. The ? for
					// classification_type_id is paired with the one-element filter array { nId }.
					cJoin = String.Format("article_classification ac_{0} ON (ac_{0}.article_id = XX.article_id AND ac_{0}.classification_type_id = ?) LEFT JOIN classification_entry ce_{0} ON (ce_{0}.id = ac_{0}.classification_entry_id AND ce_{0}.type_id = ac_{0}.classification_type_id)", nId);
					Functions.AAdd(aResult, oAttr = new AllAttribInfo(cClassificationTypeName + ": " + Languages.Language.GetLang("LANG_NAME"), nAttr, 4, h._classificationname, 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 10, "C", String.Format("ce_{0}.name", nId), String.Format("ce_{0}_name", nId), cJoin, true, new XSharp.__Array(new XSharp.__Usual[] { nId }), null, 2));
					oAttr.CanImportAttribute = false;
					// The code descriptor gets a per-type symbol, for example CLASSIFICATIONCODE7
					// for id 7. Every name descriptor shares h._classificationname.
					oAttr = new AllAttribInfo(cClassificationTypeName + ": " + Languages.Language.GetLang("LANG_CODE"), nAttr, 4, Functions.String2Symbol("CLASSIFICATIONCODE" + Functions.AsString(nId)), 3, default(XSharp.__Symbol), XSharp.__Usual._NIL, 10, "C", String.Format("ce_{0}.code", nId), String.Format("ce_{0}_code", nId), cJoin, true, new XSharp.__Array(new XSharp.__Usual[] { nId }), null, 2);
					Functions.AAdd(aResult, oAttr);
					oQuery.Skip(1);
				}
			}
			// Close runs whether or not the query succeeded.
			oQuery.Close();
			return aResult;
		}
	}
}
