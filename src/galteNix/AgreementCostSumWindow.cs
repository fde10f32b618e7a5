/*
 * A detail window for an agreement: two editable numeric fields are bound to the record's purchase
 * and option sums, and a third, read-only field shows their total. The constructor binds the two
 * amounts through a container and lays out all three fields with their labels. EditChange
 * recomputes the total when an edit event comes from either bound amount's control. Load first
 * loads the agreement's own values and then hands the record to the base class.
 */
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using XSharp.RDD.Support;

public class AgreementCostSumWindow : DBItemDetailWindow 
{
    protected GUIElement oValueBuy;
    protected GUIElement oValueOption;
    protected GUIElement oValueSum;

    /// <summary>
    /// AgreementCostSumWindow(oOwner, oProject): the agreement's sums to buy and as option
    /// (Agreement.SumPurchase/SumOption) and their sum, which follows them.
    /// </summary>
    public AgreementCostSumWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        oContainer = new GUIElementDBItemContainer();
        oValueBuy = new GUIElementNumeric(12, 2);
        oValueOption = new GUIElementNumeric(12, 2);
        oValueSum = new GUIElementNumeric(12, 2);
        // The total is computed here rather than typed in, so the user cannot edit it.
        oValueSum.SetAlwaysReadOnly(true);
        var oDrawer = new DynamicGUIDrawer();
        oDrawer.Add(Languages.Language.GetLang("LANG_SUM_PURCHASE"), new __Usual(oContainer.bind(oValueBuy, new __Symbol("Value"), new __Symbol("SumPurchase"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_SUM_OPTION"), new __Usual(oContainer.bind(oValueOption, new __Symbol("Value"), new __Symbol("SumOption"))));
        // The total is added to the layout without a container binding, so it is never written
        // back to the record.
        oDrawer.Add(Languages.Language.GetLang("LANG_SUM"), new __Usual(oValueSum));
        this.Draw(new __Usual(oDrawer), new __Usual(new Point(15, this.CanvasArea.Top - 15)), 1, new __Usual(new __Array()));
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oControlEvent" })]
    public override __Usual EditChange([System.Runtime.CompilerServices.CompilerGenerated()] params __Usual[] args) {
        __Usual oControlEvent = ((args == null || args.Length < 1) ? __Usual._NIL : args[0]); // only parameter
        base.EditChange(oControlEvent);
        // The total is recomputed only once the sum and option fields and their controls are
        // non-empty.
        if (!XSharp.RT.Functions.Empty(oValueSum) && !XSharp.RT.Functions.Empty(oValueSum.Control) && !XSharp.RT.Functions.Empty(oValueOption) && !XSharp.RT.Functions.Empty(oValueOption.Control)) 
        {
            __Usual oEventControl = XSharp.RT.Functions.IVarGet(__Usual.ToObject(oControlEvent), "Control");
            if ( (__Usual)oValueBuy.Control == oEventControl || (__Usual)oValueOption.Control == oEventControl)
            {
                // For example, a purchase of 100.00 and an option of 25.50 give a total of 125.50.
                oValueSum.Control.Value = oValueBuy.Control.Value + oValueOption.Control.Value;
            }
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// LoadValues(true) runs before the base load, and the base is always called with reload set to
    /// true.
    /// </summary>
    public override bool Load(Torvoza.Galtenix.Classes.DBRecord oItem, bool lForceReload) {
        ((Agreement)oItem).LoadValues(true);
        
        return base.Load(oItem, true);
    }
}
