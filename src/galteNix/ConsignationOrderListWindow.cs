/*
 * Lists orders with image index 2 for items that are addition orders and image index 1 for every
 * other item.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

public class ConsignationOrderListWindow : LevelItemListWindow
{
    public ConsignationOrderListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    public override int GetImageIndex(DBRecord oItem)
    {
        int num = 1;
        if (XSharp.RT.Functions.IsInstanceOfUsual(oItem, f._additionorder))
        {
            num = 2;
        }

        return num;
    }
}
