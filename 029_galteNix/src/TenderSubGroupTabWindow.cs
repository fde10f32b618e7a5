using VO;
using VOGUIClasses;
using Domain;
using XSharp.Desktop.Articles;
using Library_XSharp;

public class TenderSubGroupTabWindow : XSharp.Desktop.Articles.PurchaseTabWindow
{
    /// <summary>
    /// Detail window that goes with this tab.
    /// </summary>
    protected TenderGroupDetailWindow oDetailWin;
}
