/*
 * Edits a tender's budget to buy and as option in two bound fields, and shows their sum in an
 * unbound read-only field that EditChange recomputes when either input changes. The other figures
 * are bound read-only to record properties of the same names. Load makes the tender load those
 * values first. Save reloads after a successful write so the read-only figures show the stored
 * result.
 */
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix
{
    public class CostSumWindow : DBItemDetailWindow
    {
        protected GUIElement oValueOption, oValueBuy, oValueSum;

        /// <summary>
        /// CostSumWindow(oOwner, oProject): the tender's budget to buy and as option, their sum (which
        /// follows them), and read-only beside it the tender's value and the agreed value with their
        /// sums and what the agreements leave of the budget (the Tender's value accesses).
        /// </summary>
        public CostSumWindow(object oOwner, Project oProject) : base(oOwner, oProject)
        {
            oContainer = new GUIElementDBItemContainer();
            oValueBuy = new GUIElementNumeric(12, 2);
            oValueOption = new GUIElementNumeric(12, 2);
            oValueSum = new GUIElementNumeric(12, 2);
            // The sum is not bound to the container, so nothing is saved from it, and only
            // EditChange ever sets its value.
            oValueSum.SetAlwaysReadOnly(true);
            var oDrawer = new DynamicGUIDrawer();
            oDrawer.Add(Languages.Language.GetLang("LANG_BUDGET_PRICE"), new __Usual(oContainer.bind(oValueBuy, new __Symbol("Value"), new __Symbol("BudgetPrice"))));
            oDrawer.Add(Languages.Language.GetLang("LANG_BUDGET_PRICE_OPTION"), new __Usual(oContainer.bind(oValueOption, new __Symbol("Value"), new __Symbol("BudgetPriceOption"))));
            oDrawer.Add(Languages.Language.GetLang("LANG_SUM"), new __Usual(oValueSum));
            // Each name is used twice: uppercased with the LANG_ prefix as the label key (SumValue
            // gives LANG_SUMVALUE), and as the symbol of the bound read-only property.
            foreach (var cValue in new[] { "Value", "ValueOption", "SumValue", "AgreementValue", "AgreementValueOption", "SumAgreementValue", "TenderAgreementBudgetBalance", "TenderAgreementBudgetBalanceOption", "TenderAgreementBudgetBalanceSum" })
            {
                var oElement = new GUIElementNumeric(12, 2);
                oElement.SetAlwaysReadOnly(true);
                oDrawer.Add(Languages.Language.GetLang("LANG_" + cValue.ToUpperInvariant()), new __Usual(oContainer.bindOnlyRead(oElement, new __Symbol("Value"), String2Symbol(cValue))));
            }
            this.Draw(new __Usual(oDrawer), new __Usual(new Point(15, this.CanvasArea.Top - 15)), 1, new __Usual(new __Array()));
        }

        public override __Usual EditChange(params __Usual[] args)
        {
            __Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

            base.EditChange(oControlEvent);

            // The sum is written only once both the sum and option elements and their controls
            // exist.
            if (!Empty((object)oValueSum) && !Empty((object)oValueSum.Control) &&
                !Empty((object)oValueOption) && !Empty((object)oValueOption.Control))
            {
                if (oValueBuy.Control == __Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")) ||
                    oValueOption.Control == __Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")))
                {
                    // Example: buy 1000.00 and option 250.50 put 1250.50 into the sum field.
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
            if (!base.Save())
                return false;
            // Reloading refreshes the read-only figures from the stored record; a failed save
            // returns false without a reload.
            Load(oItem, true);
            return true;
        }
    }
}
