using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Integration.Ifc.Property
{
    /// <summary>
    /// The dialog that names a new IFC property: its property set and name. OK gives the property
    /// as an external attribute under the key the IFC attribute managers read it with
    /// ("set.property").
    /// </summary>
    public class CreateIfcPropertyViewModel : ViewModelBase
    {
        public CreateIfcPropertyViewModel()
        {
            OkCommand = new DelegateCommand(Ok, () => !string.IsNullOrWhiteSpace(PropertySetName) && !string.IsNullOrWhiteSpace(PropertyName));
            CancelCommand = new DelegateCommand(Close);
        }

        public string PropertySetName { get; set; }

        public string PropertyName { get; set; }

        /// <summary>Null until the user confirms.</summary>
        public IExternalAttributeDefinition NewExternalAttribute { get; private set; }

        public DelegateCommand OkCommand { get; }

        public DelegateCommand CancelCommand { get; }

        private void Ok()
        {
            NewExternalAttribute = new ExternalAttributeDefinitionCommon(PropertySetName + "." + PropertyName, $"{PropertyName}", $"{PropertySetName}");
            DialogResult = true;
            Close();
        }
    }
}
