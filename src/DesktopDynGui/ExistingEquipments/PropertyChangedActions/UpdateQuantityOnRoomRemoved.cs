/*
 * Reacts when the room field of an existing equipment item is cleared, with the room definition as
 * both the watched source and the target. If the field becomes empty outside a save, the item's
 * quantity reference is reset to zero and the field is flagged read-only. On load, the room held
 * by the first related property is kept in SourceRoom.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;
using Frontend.Controls.WPF.Property;
using Frontend.WPF.Property;

namespace Desktop.DynGui.ExistingEquipments.PropertyChangedActions
{
    public class UpdateQuantityOnRoomRemoved : IPropertyChangedAction
    {
        private readonly CustomGetSetAttributeDefinition<ExistingEquipment> roomDefinition;
        private readonly ExistingEquipment item;

        public UpdateQuantityOnRoomRemoved(CustomGetSetAttributeDefinition<ExistingEquipment> roomDefinition, ExistingEquipment item)
        {
            SourceDefinitions = new List<IDisplayableAttributeDefinition> {roomDefinition};
            this.roomDefinition = roomDefinition;
            this.item = item;
        }

        public IEnumerable<IDisplayableAttributeDefinition> SourceDefinitions { get; }

        public IDisplayableAttributeDefinition TargetDefinition => roomDefinition;

        public bool PropertyShouldNowBeReadOnly { get; private set; }

        [UsedImplicitly]
        public Room SourceRoom { get; private set; }

        public void PropertyHasBeenLoaded(IProperty target, IEnumerable<IProperty> relatedProperties)
        {
            SourceRoom = relatedProperties.FirstOrDefault()?.Value as Room;
        }

        public void SourceChanged(IProperty source, IProperty target, IEnumerable<IProperty> relatedProperties, bool isSaving, bool hasChanged)
        {
            // Saves are ignored, and so is any change that leaves a room selected; only clearing
            // the room outside a save goes on to reset the quantity.
            if (isSaving || source.Value != null)
                return;

            item.QuantityId = 0;
            PropertyShouldNowBeReadOnly = true;
        }
    }
}
