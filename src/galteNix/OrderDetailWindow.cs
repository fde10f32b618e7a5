/*
 * Extends DBItemDetailWindow with one protected button field, oAccountSystem.
 */
using VO;
using VOGUIClasses;
using Library_XSharp;
public class OrderDetailWindow : DBItemDetailWindow
{
    protected GUIElementButton oAccountSystem;
}
