using Integration.Concepts.Configurations;
using Integration.Ifc.Property;
using Integration.Ifc.Room;
using Xunit;

namespace Galtenix.Tests.IntegrationIfc;

/// <summary>
/// A new IFC property for a mapping (the dialog CreateIfcProperty shows) is named by its
/// property set and property; the mapping stores its key, and while the model lacks the property
/// the attribute manager reads the key back as that set and property.
/// </summary>
public class CreateIfcPropertyTests
{
    [Fact]
    public void The_new_property_is_keyed_set_dot_name_and_read_back_from_its_key_while_the_model_lacks_it()
    {
        var dialog = new CreateIfcPropertyViewModel { PropertySetName = "Pset_Galtenix", PropertyName = " " };
        Assert.False(dialog.OkCommand.CanExecute(null));

        dialog.PropertyName = "Programmed area";
        Assert.True(dialog.OkCommand.CanExecute(null));
        dialog.OkCommand.Execute(null);

        Assert.True(dialog.DialogResult);
        Assert.Equal("Pset_Galtenix.Programmed area", dialog.NewExternalAttribute.StringId);

        var stored = new AttributeConfigurationElement { GaltenixAttributeId = "programmed_sqm", ExternalAttributeId = dialog.NewExternalAttribute.StringId };
        new IfcExternalRoomAttributeManager(null, null).HandleNotFoundExternalAttribute(stored);
        Assert.Equal(("Pset_Galtenix.Programmed area", "Programmed area", "Pset_Galtenix"),
            (stored.ExternalAttributeDefinition.StringId, stored.ExternalAttributeDefinition.Label, stored.ExternalAttributeDefinition.GroupLabel));
    }
}
