/*
 * Inspects the occurrence attribute configuration once, when constructed, and exposes two flags
 * about IFC GUID mappings. HasIfcGuidKey reports whether the key attribute maps "ifc_guids" to one
 * of two external IFC GUID ids. TransfersIfcGuidToGaltenix reports whether any ToExternal element
 * does the same.
 */
using System.Linq;
using Domain;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Addins
{
    public class OccurrenceAttributeConfigurationIfcGuidHelper : IOccurrenceAttributeConfigurationIfcGuidHelper
    {
        private readonly IAttributeConfigurationProvider attributeConfigurationProvider;

        public OccurrenceAttributeConfigurationIfcGuidHelper(IAttributeConfigurationProvider attributeConfigurationProvider)
        {
            this.attributeConfigurationProvider = attributeConfigurationProvider;
            // Both flags are set only here, so they reflect the configuration as read at
            // construction.
            AnalyzeAttributeConfiguration();
        }

        public bool HasIfcGuidKey { get; private set; }
        public bool TransfersIfcGuidToGaltenix { get; private set; }

        private void AnalyzeAttributeConfiguration()
        {
            HasIfcGuidKey = WillTransferIfcGuidToGaltenix(attributeConfigurationProvider.OccurrenceConfiguration.KeyAttributeDefinition);
            // Only elements whose Direction is ToExternal are checked; an empty list gives false.
            TransfersIfcGuidToGaltenix = attributeConfigurationProvider.OccurrenceConfiguration.Elements
                .Where(e => e.Direction == AttributeConfigurationElementDirection.ToExternal)
                .Any(WillTransferIfcGuidToGaltenix);
        }

        private bool WillTransferIfcGuidToGaltenix(IAttributeConfigurationElement element)
        {
            var galtenixIfcGuids = element.GaltenixAttributeId == "ifc_guids";
            var externalIfcGuid = element.ExternalAttributeId == "IfcGuid";
            var externalIfcGuidDev = element.ExternalAttributeId == "IFC_Attb|>GlobalId|>IfcGloballyUniqueId";
            // Matches are exact string comparisons. For example, "ifc_guids" paired with "IfcGuid"
            // gives true, while "IfcGuid" paired with any other Galtenix id gives false.
            return galtenixIfcGuids && (externalIfcGuid || externalIfcGuidDev);
        }
    }

    public interface IOccurrenceAttributeConfigurationIfcGuidHelper
    {
        bool HasIfcGuidKey { get; }
        bool TransfersIfcGuidToGaltenix { get; }
    }
}
