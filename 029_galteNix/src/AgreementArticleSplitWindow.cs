using Torvoza.Galtenix.Classes;

public class AgreementArticleSplitWindow : PurchaseOccurrenceSplitWindow
{
    public override bool Load(LevelItem oLI, bool lForceReload)
    {
        ((AgreementOIRWin)(object)oOccurrenceWin).Agreement = (Agreement)(object)oLI;

        return base.Load(oLI, lForceReload);
    }
}
