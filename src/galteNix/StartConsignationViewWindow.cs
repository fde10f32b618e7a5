/*
 * Start creates a view window for the current project under the given owner handle, keeps it in
 * the static oWin, shows it and returns its handle. Dispose disposes that stored window, so Start
 * must run first.
 */
using Torvoza.Galtenix.Classes;
using System;
using VO;
using XSharp;

public class StartConsignationViewWindow
{
    public static ConsignationViewWindow oWin;

    public StartConsignationViewWindow()
    {
    }

    public static unsafe IntPtr Start(IntPtr ptrOwner)
    {
        ConsignationViewWindow consignationViewWindow = new ConsignationViewWindow((__Usual)ptrOwner.ToPointer(), (Project)ProjectBase.CurrentInstance);
        StartConsignationViewWindow.oWin = consignationViewWindow;
        StartConsignationViewWindow.oWin.Show(new __Usual[0]);

        return (IntPtr)StartConsignationViewWindow.oWin.Handle(new __Usual[0]);
    }

    public static void Dispose()
    {
        StartConsignationViewWindow.oWin.Dispose();
    }
}
