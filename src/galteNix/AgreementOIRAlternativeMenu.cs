/*
 * Rebuilds a menu that lists an offered article's alternatives. It first deletes every item whose
 * ID is held in aIds, then appends one enabled action for each alternative. Each action is
 * labelled with the tender article number and the name. The action IDs come from nMenuIDCount,
 * which only increases, so new items never reuse an earlier ID.
 */
using System;
using XSharp;
using XSharp.RDD.Support;
using VO;
using Torvoza.Galtenix.Classes;

public class AgreementOIRAlternativeMenu : _Menu {
    protected XSharp.__Array   aIds;
    protected int              nMenuIDCount;

    public virtual void RebuildFromArray( OfferedArticle oOfferedArticle ) 
    {   
        // The array is 1-based by length, so element i is read at index i - 1.
        for (int i = 1; i <= (int)XSharp.RT.Functions.ALen(aIds); i++) 
        {
            this.DeleteItem(aIds[i - 1]);    
        }

        XSharp.__Array aAlternatives = oOfferedArticle.Alternatives;

        for (int n = 1; n <= (int)XSharp.RT.Functions.ALen(aAlternatives); n++)
        {
            OfferedArticle oAlternative = (OfferedArticle)__Usual.ToObject(aAlternatives[n - 1]);
            // For example, with the count at 3 and two alternatives, the new items get IDs 4 and
            // 5.
            nMenuIDCount++;

            HyperLabelWithCargo oLabel = new HyperLabelWithCargo(f._oaalternatives, oAlternative.TenderArticleNumber + " - " + oAlternative.Name, __Usual._NIL, oAlternative.TenderArticleNumber);
            // The label carries the alternative object itself as cargo.
            oLabel.Cargo = oAlternative;

            Torvoza.Galtenix.Classes.Action oMenuItem = new Torvoza.Galtenix.Classes.Action(nMenuIDCount, 132, 0, "", 3, 4, oLabel);

            this.AppendItem(oMenuItem);
            this.EnableItem(nMenuIDCount);
            XSharp.RT.Functions.AAdd(aIds, nMenuIDCount);
        }
    }
}
