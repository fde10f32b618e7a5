using Infrastructure.ORM;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    public interface IColumnBuilderFactory
    {
        IColumnBuilder<T> Create<T>() where T : DbParametricItem;
    }
}
