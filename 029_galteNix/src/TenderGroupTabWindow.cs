using VO;
using VOGUIClasses;
using Domain;
using Library_XSharp;

public class TenderGroupTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// Detail window that goes with this tab.
    /// </summary>
    protected TenderGroupDetailWindow oDetailWin;
}
