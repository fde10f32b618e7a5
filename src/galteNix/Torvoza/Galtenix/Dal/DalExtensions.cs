namespace Torvoza.Galtenix.Dal;

using XSharp;
using RT = XSharp.RT.Functions;

/// <summary>
/// The X# runtime functions in the method-call form the purchase occurrence windows of this
/// namespace use (oItem.Empty(), oItem.IsAccess(#X), oEvent.GetIVar("KeyCode"), Owner.IsMethod(#X)):
/// each calls the function of the same name, like Torvoza.Galtenix.Classes.XSharpExtensions for
/// the classes of that namespace.
/// </summary>
public static class DalExtensions
{
    public static bool Empty(this object oValue) => RT.Empty(oValue);
    public static bool Empty(this __Usual uValue) => RT.Empty(uValue);
    public static bool IsInstanceOf(this object oValue, string cClassName) => RT.IsInstanceOf(__Usual.ToObject(oValue), cClassName);
    public static bool IsAccess(this object oValue, string cName) => RT.IsAccess(__Usual.ToObject(oValue), cName);
    public static bool IsMethod(this object oValue, string cName) => RT.IsMethod(__Usual.ToObject(oValue), cName);
    public static bool IsMethod(this __Usual uValue, string cName) => RT.IsMethod(uValue, cName);
    public static __Usual GetIVar(this object oValue, string cName) => RT.IVarGet(__Usual.ToObject(oValue), cName);
    public static __Usual GetIVar(this __Usual uValue, string cName) => RT.IVarGet(uValue, cName);
    public static __Usual Send(this __Usual uValue, string cName) => RT.Send(uValue, cName);
    public static bool IsInstanceOfUsual(this object oValue, string cClassName) => RT.IsInstanceOfUsual(new __Usual(oValue), cClassName);
}
