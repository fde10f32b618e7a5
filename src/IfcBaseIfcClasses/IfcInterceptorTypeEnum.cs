namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Interceptor kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcInterceptorTypeEnum
    {
        CYCLONIC, GREASE, OIL, PETROL, CUTOFF, USERDEFINED, NOTDEFINED
    }
}
