using System;
using Desktop.Common.Property;
using Domain;
using Frontend.Controls.WPF.Property;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.ExistingEquipments
{
    /// <summary>Makes the property dialog data of an existing equipment item and names the list pane of such items.</summary>
    public interface IExistingEquipmentDialogDataProviderFactory
    {
        IPropertyDialogDataProvider Create(ExistingEquipment existingEquipment, IDisplayablePropertiesProvider provider, IItemPropertyMapper<ExistingEquipment> mapper, IDbItemBuilder<ExistingEquipment> builder, IItemCache itemCache, string title);

        Type GetListViewModelType();
    }
}
