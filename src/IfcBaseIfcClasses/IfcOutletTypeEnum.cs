namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Outlet kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcOutletTypeEnum
    {
        AUDIOVISUALOUTLET, COMMUNICATIONSOUTLET, DATAOUTLET, POWEROUTLET, TELEPHONEOUTLET, USERDEFINED, NOTDEFINED
    }
}
