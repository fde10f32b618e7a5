namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric generator kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcElectricGeneratorTypeEnum
    {
        CHP, ENGINEGENERATOR, STANDALONE, USERDEFINED, NOTDEFINED
    }
}
