namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Inventory kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcInventoryTypeEnum
    {
        ASSETINVENTORY, FURNITUREINVENTORY, SPACEINVENTORY, USERDEFINED, NOTDEFINED
    }
}
