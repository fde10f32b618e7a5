namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcWindowTypePartitioningEnum
    {
        DOUBLE_PANEL_HORIZONTAL, DOUBLE_PANEL_VERTICAL, SINGLE_PANEL, TRIPLE_PANEL_BOTTOM, TRIPLE_PANEL_HORIZONTAL, TRIPLE_PANEL_LEFT, TRIPLE_PANEL_RIGHT, TRIPLE_PANEL_TOP, TRIPLE_PANEL_VERTICAL, USERDEFINED, NOTDEFINED
    }
}
