namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Construction equipment resource kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcConstructionEquipmentResourceTypeEnum
    {
        DEMOLISHING, EARTHMOVING, ERECTING, HEATING, LIGHTING, PAVING, PUMPING, TRANSPORTING, USERDEFINED, NOTDEFINED
    }
}
