using System.Windows.Controls;
using System.Windows.Data;

namespace Desktop.Common.Property
{
    /// <summary>Shows the drawn grid of a <see cref="PropertyDialogViewModel"/> (its data context).</summary>
    public class PropertyView : ContentControl
    {
        public PropertyView()
        {
            SetBinding(ContentProperty, new Binding(nameof(PropertyDialogViewModel.View)));
        }
    }
}
