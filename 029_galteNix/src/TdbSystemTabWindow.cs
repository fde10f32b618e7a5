using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using Languages;
using VO;

public class TdbSystemTabWindow : TdbTabWindow{
    protected TdbSystemDetailWindow oDetailWin;
    public override void LoadHeading(DBItem oItem) {
        TdbSystem oSys;
        if (!Functions.Empty(oItem)) {
            oSys = (TdbSystem)oItem;
            oHeading.TextValue = Language.GetLang("LANG_SYSTEM")+": "+oSys.Number+" - "+oSys.Name;
        } else {
            oHeading.TextValue = "";
        }
    }
}
