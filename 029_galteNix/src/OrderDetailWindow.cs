using VO;
using VOGUIClasses;
using XSharp.Desktop.Articles;
using Library_XSharp;
public class OrderDetailWindow : XSharp.Desktop.Articles.DBItemDetailWindow
{
    /// <summary>
    /// Button field added to the item detail window.
    /// </summary>
    protected GUIElementButton oAccountSystem;
}
