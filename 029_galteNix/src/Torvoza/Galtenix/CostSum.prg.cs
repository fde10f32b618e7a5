using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix
{
    /// <summary>
    /// Detail window for a tender's costs, where the sum field follows the buy and option values.
    /// </summary>
    public class CostSumWindow : DBItemDetailWindow
    {
        protected GUIElement oValueOption, oValueBuy, oValueSum;

        public override __Usual EditChange(params __Usual[] args)
        {
            __Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

            base.EditChange(oControlEvent);

            if (!Empty((object)oValueSum) && !Empty((object)oValueSum.Control) &&
                !Empty((object)oValueOption) && !Empty((object)oValueOption.Control))
            {
                // The sum is recomputed only when buy or option is edited. For example, 100 buy
                // plus 25 option gives 125.
                if ((object)oValueBuy.Control == __Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")) ||
                    (object)oValueOption.Control == __Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")))
                {
                    oValueSum.Control.Value = oValueBuy.Control.Value + oValueOption.Control.Value;
                }
            }
            return __Usual._NIL;
        }

        public override bool Load(DBRecord oItem, bool lForceReload)
        {
            ((Tender)oItem).LoadValues(true);
            return base.Load(oItem, true);
        }

        public override bool Save(params __Usual[] args)
        {
            base.Save();
            // Reloads after saving, so the fields show the stored values again.
            Load(oItem, true);
            return true;
        }
    }
}
