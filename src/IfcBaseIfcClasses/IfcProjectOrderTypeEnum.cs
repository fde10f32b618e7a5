namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Project order kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcProjectOrderTypeEnum
    {
        CHANGEORDER, MAINTENANCEWORKORDER, MOVEORDER, PURCHASEORDER, WORKORDER, USERDEFINED, NOTDEFINED
    }
}
