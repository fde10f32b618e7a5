/*
 * Builds a window whose flags are taken from an existing window cache according to a purchase
 * document type. The label comes from the language resources, and each matching flag is added
 * through AddFlagsWithPlacement.
 */
using Languages;


namespace Domain.DynGui
{
    public class PurchaseCache : WindowCache
    {
        public PurchaseCache(string type, WindowCache tenderCache) : base(null, true)
        {
            // An unlisted type sets neither a label nor any flags, which leaves the window empty
            // with the null label passed to the base.
            switch (type)
            {
                case "tendergroup":
                    Label = Language.GetLang("LANG_TENDER_GROUP");
                    AddFlagsWithPlacement(tenderCache, type);
                    break;
                case "tender":
                    Label = Language.GetLang("LANG_TENDER");
                    AddFlagsWithPlacement(tenderCache, type);
                    break;
                case "agreement":
                    Label = Language.GetLang("LANG_AGREEMENT");
                    AddFlagsWithPlacement(tenderCache, type);
                    break;
                case "offer":
                    Label = Language.GetLang("LANG_OFFER");
                    AddFlagsWithPlacement(tenderCache, type);
                    break;
                case "order":
                // Both order types get the same label and the flags of both placements, with those
                // of "order" added first.
                case "consignation_order":
                    Label = Language.GetLang("LANG_ORDER");
                    AddFlagsWithPlacement(tenderCache, "order");
                    AddFlagsWithPlacement(tenderCache, "consignation_order");
                    break;
            }
        }

        private void AddFlagsWithPlacement(WindowCache tenderCache, string placement)
        {
            // Flags are added in the order that GetFlagsWithPlacement returns them.
            foreach (FlagCache flag in tenderCache.GetFlagsWithPlacement(placement))
            {
                AddFlag(flag);
            }
        }
    }
}
