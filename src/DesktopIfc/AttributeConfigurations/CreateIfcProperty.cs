/*
 * Builds an attribute configuration element that maps a domain attribute onto a new IFC property,
 * which the user names in a modal dialog. CreateExternalAttribute first asks for the property set
 * and property name, prefilled from the attribute's group name and label. If the dialog is
 * cancelled it returns null and builds nothing. Otherwise the base class creates the element,
 * which is then marked as flowing toward the external source and given the user's property
 * definition.
 */
using System.Windows;
using Domain;
using Frontend.WPF.Dialogs;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Integration.Ifc.Property;
using Languages;

namespace Desktop.Ifc.AttributeConfigurations
{
    public class CreateIfcProperty : ExternalAttributeCreatorBase
    {
        private readonly IExternalAttributeManager externalAttributeManager;

        public CreateIfcProperty(
            IConfigurationAttributeDefinitionManager galtenixConfigAttributeManager,
            IExternalAttributeManager externalAttributeManager)
            : base(galtenixConfigAttributeManager)
        {
            this.externalAttributeManager = externalAttributeManager;
            Description = Language.GetLang("LANG_TOOLTIP_CREATE_IFC_PROPERTY");
        }

        public override IAttributeConfigurationElement CreateExternalAttribute(IAttributeDescriptor galtenixAttribute, int configId)
        {
            // A null definition means the dialog was cancelled, so callers of
            // CreateExternalAttribute must accept a null element.
            IExternalAttributeDefinition ParamDef = LetUserProvidePropertyDetails(galtenixAttribute.GroupName, galtenixAttribute.Label);
            if(ParamDef == null)
            {
                return null;
            }

            IAttributeConfigurationElement attributeConfigurationElement =
                base.CreateConfigurationElement(galtenixAttribute.Attribute, configId);

            // Copies the external manager's capability flag onto the element, so the flag reflects
            // the manager that was injected here.
            attributeConfigurationElement.ExternalSystemSupportsAttributeCreation = externalAttributeManager.SupportsAttributeCreation;
            attributeConfigurationElement.Direction = AttributeConfigurationElementDirection.ToExternalSource;
            attributeConfigurationElement.ExternalAttributeDefinition = ParamDef;

            return attributeConfigurationElement;
        }

        private IExternalAttributeDefinition LetUserProvidePropertyDetails(string groupLabel, string label)
        {
            var view = new CreateIfcPropertyView {Height = 150, Width = 450}; // Define Values for Height and Width of the View so that Fontchange does not alter these values.
            CreateIfcPropertyViewModel vm =
                new CreateIfcPropertyViewModel
                {
                    PropertySetName = groupLabel,
                    PropertyName = label
                };
            // A false dialog result discards whatever the user typed, and no definition is
            // produced.
            if (!DialogHelper.ShowDialog(view, vm, true))
            {
                return null;
            }

            // The dialog's view model builds the definition from the edited set and property
            // names.
            return vm.NewExternalAttribute;
        }
    }
}
