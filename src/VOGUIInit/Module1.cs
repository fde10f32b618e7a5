/*
 * RunInitProcs calls VOGUIClasses.Functions.pr and then ps, in that order.
 */
using XSharp;

internal static class Module1
{
    public static void RunInitProcs()
    {
        VOGUIClasses.Functions.pr();
        VOGUIClasses.Functions.ps();
    }
}
