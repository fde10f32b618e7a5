namespace Domain.Services.DynGUI
{
    /// <summary>The field data manager of a product's specification.</summary>
    public interface IProductFieldDataManager : IFieldDataManager
    {
    }
}
