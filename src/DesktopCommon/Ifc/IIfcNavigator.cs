namespace Desktop.Common.Ifc
{
    /// <summary>Selects an item in the IFC model viewer.</summary>
    public interface IIfcNavigator
    {
        void SetSelection<TItem>(TItem item);
    }
}
