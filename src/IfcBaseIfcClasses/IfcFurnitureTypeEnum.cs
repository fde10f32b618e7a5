namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Furniture kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFurnitureTypeEnum
    {
        BED, CHAIR, DESK, FILECABINET, SHELF, SOFA, TABLE, TECHNICALCABINET, USERDEFINED, NOTDEFINED
    }
}
