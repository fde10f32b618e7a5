/*
 * An agreement version of the aggregated individual window. It fills the parallel column arrays
 * (fields, captions, widths, types) and then builds the list view. It refuses to generate or
 * remove individuals while the agreement is locked. It also picks each row's icon by whether the
 * individual count matches the ordered quantity.
 */
namespace galteNix
{
	using XSharp;
	using VO;
	using Torvoza.Galtenix.Classes;
	using Domain;
	using Infrastructure;
	using Languages;
	using Frontend.WPF;

	public class AgreementAggregatedIndividualWindow : AggregatedIndividualWindow
	{
		public AgreementAggregatedIndividualWindow(__Usual oOwner, __Usual oProject, EquipmentListType oListType)
			: base(oOwner, oProject, oListType)
		{
			// The first ten fields are reached through OfferedArticleColumn; the last three are
			// read directly from the occurrence record.
			aListViewColumFields = new __Array(new __Usual[] {
				OfferedArticleColumn("TenderArticleNumber"),
				OfferedArticleColumn("TenderArticleName"),
				OfferedArticleColumn("TenderArticleBimId"),
				OfferedArticleColumn("ModelNo"),
				OfferedArticleColumn("Fabricate"),
				OfferedArticleColumn("ManufacturerName"),
				OfferedArticleColumn("ModelName"),
				OfferedArticleColumn("Name"),
				OfferedArticleColumn("BudgetGroup"),
				OfferedArticleColumn("Responsibility"),
				"Quantity",
				"QuantityOption",
				"IndividualCount"
				});

			// Captions follow the same order as the fields, so a column added above needs a
			// caption at the same position here.
			aListViewColumNames = new __Array(new __Usual[] {
				Language.GetLang("LANG_ARTICLE_NO") + ":",
				Language.GetLang("LANG_NAME") + ":",
				Language.GetLang("LANG_BIM_ID") + ":",
				Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":",
				Language.GetLang("LANG_MANUFACTURE") + ":",
				Language.GetLang("LANG_MANUFACTURER") + ":",
				Language.GetLang("LANG_MODEL") + ":",
				Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":",
				Language.GetLang("LANG_BUDGETGROUP") + ":",
				Language.GetLang("LANG_RESPONSIBILITY") + ":",
				Language.GetLang("LANG_QUANTITY") + ":",
				Language.GetLang("LANG_OPTION") + ":",
				Language.GetLang("LANG_INDIVIDUALS") + ":"
				});

			aListViewColumWidth = new __Array(new __Usual[] {
					8,
					20,
					12,
					8,
					8,
					8,
					10,
					12,
					12,
					8,
					8,
					8,
					8,
					8 });

			// "I" goes to the three count fields and an empty string to the text fields, in the
			// field order.
			aListViewColumType = new __Array(new __Usual[] {
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"I",
				"I",
				"I" });

			// Called last, so every column array is already set when the list is built.
			this.BuildListView();
		}

		/// <summary>
		/// Packs 2, f._offeredarticle and the field name into one array, the form used by the first
		/// ten column entries.
		/// </summary>
		private static __Array OfferedArticleColumn(string fieldName)
		{
			return new __Array(new __Usual[] { 2, f._offeredarticle, fieldName });
		}

		public override void GenerateIndividuals(params __Usual[] a)
		{
			// oItem is cast to Agreement, and the lock check runs before the base confirmation box
			// is shown.
			if (((Agreement)oItem).Locked)
			{
				Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
				return;
			}

			base.GenerateIndividuals();
		}

		public override int GetImageIndex(DBRecord oItem)
		{
			AgreementOccurrenceAccumulated oOccurrence = (AgreementOccurrenceAccumulated)oItem;

			// Example: Quantity 5 and QuantityOption 2 against IndividualCount 7 gives image 8; a
			// count of 6 or 8 gives image 7.
			if (oOccurrence.Quantity + oOccurrence.QuantityOption == oOccurrence.IndividualCount)
			{
				return 8;
			}
			return 7;
		}

		public override void RemoveIndividuals(params __Usual[] a)
		{
			if (((Agreement)oItem).Locked)
			{
				Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
				return;
			}

			base.RemoveIndividuals();
		}
	}
}
