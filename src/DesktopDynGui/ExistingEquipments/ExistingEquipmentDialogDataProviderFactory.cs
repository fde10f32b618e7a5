/*
 * Builds the data provider and reports the list view model type for the existing-equipment dialog.
 * Create wraps the equipment, properties provider, mapper, builder and cache in a new
 * NewExistingEquipmentDialogDataProvider and sets its title. GetListViewModelType returns
 * ExistingEquipmentListViewModel.
 */
using System;
using Desktop.Common.Property;
using Desktop.DynGui.ExistingEquipments.DialogDataProviders;
using Domain;
using Frontend.Controls.WPF.Property;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Desktop.Common.ExistingEquipments;

namespace Desktop.DynGui.ExistingEquipments
{
    public class ExistingEquipmentDialogDataProviderFactory : IExistingEquipmentDialogDataProviderFactory
    {
        public IPropertyDialogDataProvider Create(ExistingEquipment existingEquipment, IDisplayablePropertiesProvider provider, IItemPropertyMapper<ExistingEquipment> mapper, IDbItemBuilder<ExistingEquipment> builder, IItemCache itemCache, string title)
        {
            // Each call returns a fresh provider, and nothing is cached between calls; Title is
            // set by the initializer after the constructor runs.
            return new NewExistingEquipmentDialogDataProvider(existingEquipment, provider, mapper, builder, itemCache){ Title = title };
        }

        public Type GetListViewModelType()
        {
            return typeof(ExistingEquipmentListViewModel);
        }
    }
}
