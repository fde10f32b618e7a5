/*
 * An option dialog whose four check boxes drive a purchase cost list window. After the base button
 * handling, the clicked control is compared with each box. The matching Show method on oListWin
 * receives that box's current value, and the list is relaid out and reloaded only when the value
 * actually changed.
 */
using VO;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;

   public class TopPurchaseCostOptionWindow : DialogWindow
   {
      /// <summary>
      /// Starts null, so clicks have no effect on any list until it is assigned.
      /// </summary>
      protected TopPurchaseCostListWindow oListWin = null;

      protected CheckBox oShowOptionCostsCB = null;
      protected CheckBox oShowManuallyEnteredCostsCB = null;
      protected CheckBox oShowBalanceCostsCB = null;
      protected CheckBox oShowOwnerCostCB = null;

      [ClipperCallingConvention(new string[] { "oCE" })]
      public override __Usual ButtonClick(params __Usual[] oCE)
      {
         __Usual oControlEvent = oCE != null && oCE.Length >= 1 ? oCE[0] : __Usual._NIL;
         base.ButtonClick(new __Usual[] {oControlEvent});

         // With no event or no list window, only the base handling runs.
         if (Empty(oControlEvent) || Empty(oListWin))                                  //obligatory
            return __Usual._NIL;

         // Controls are compared by reference. A click on any other control falls through all four
         // tests.
         if (__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")) == oShowOptionCostsCB)
            oListWin.ShowOptionCosts(oShowOptionCostsCB.Value);
         else if (__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")) == oShowManuallyEnteredCostsCB)
            oListWin.ShowManuallyBudgetCosts(oShowManuallyEnteredCostsCB.Value);
         else if (__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")) == oShowBalanceCostsCB)
            oListWin.ShowBalanceCosts(oShowBalanceCostsCB.Value);
         else if (__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control")) == oShowOwnerCostCB)
            oListWin.ShowOwnerCosts(oShowOwnerCostCB.Value);

         return __Usual._NIL;
      }
   }
