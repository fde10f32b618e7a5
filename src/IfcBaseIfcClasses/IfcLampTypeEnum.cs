namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Lamp kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcLampTypeEnum
    {
        COMPACTFLUORESCENT, FLUORESCENT, HALOGEN, HIGHPRESSUREMERCURY, HIGHPRESSURESODIUM, LED, METALHALIDE, OLED, TUNGSTENFILAMENT, USERDEFINED, NOTDEFINED
    }
}
