/*
 * Decides whether an IFC type object or an IFC instance should be read for a set of properties,
 * going by how each property is configured in the component import configuration. The single-name
 * overload wraps its argument in a list and delegates. Missing or mixed configurations log build
 * warnings, except for runtime configurations, and fall back to the type when there is one. When
 * every property is configured for the type, the type is chosen; otherwise the instance is chosen.
 */
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;
using Ifc.Base.IfcClasses;
using System.Collections.Generic;
using System.Linq;

namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
    internal abstract class ClassificationSuggestionServiceCommon
    {
        protected IfcObjectDefinition GetTypeOrInstanceBasedOnConfig(IfcTypeObject ifcType, IfcObject ifcInstance, string propertyValueToGet, TdbImportComponentConfiguration importConfiguration, SystemAndComponentBuilder logger)
        {
            return GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, new List<string> { propertyValueToGet }, importConfiguration, logger);
        }

        protected IfcObjectDefinition GetTypeOrInstanceBasedOnConfig(IfcTypeObject ifcType, IfcObject ifcInstance, IList<string> propertyValuesToGet, TdbImportComponentConfiguration importConfiguration, SystemAndComponentBuilder logger)
        {
            var configurationOk = true;

            // Builds the class-name text used in warnings: both names joined with " or " when type
            // and instance are given, one name when only one is given, or empty when neither is.
            var logOutputText = string.Empty;
            var attrConfigs = new List<TdbImportComponentAttributeConfiguration>();
            if (ifcType != null)
            {
                logOutputText += ifcType.ClassName;
            }

            if (ifcType != null && ifcInstance != null)
            {
                logOutputText += " or ";
            }

            if (ifcInstance != null)
            {
                logOutputText += ifcInstance.ClassName;
            }

            foreach (var propertyValueToGet in propertyValuesToGet)
            {
                var attrConfig = importConfiguration.GetAttributeConfiguration(propertyValueToGet);

                // A missing configuration marks the result unreliable but the loop goes on, so
                // every missing property gets its own warning.
                if (attrConfig == null)
                {
                    configurationOk = false;
                    if (!importConfiguration.IsRuntimeConfiguration)
                    {
                        logger.LogBuildWarning("Property '" + propertyValueToGet + "' must be part of configuration for '" + logOutputText + "' in order to classify correct.");
                    }
                    continue;
                }

                attrConfigs.Add(attrConfig);
            }

            // Mixed sources are only checked with two or more configurations; when one property is
            // configured on the type and another on the instance, no single object can supply
            // both.
            if (attrConfigs.Count > 1)
            {
                var firstType = attrConfigs[0].Type;
                if (attrConfigs.Any(a => a.Type != firstType))
                {
                    if (!importConfiguration.IsRuntimeConfiguration)
                    {
                        logger.LogBuildWarning("All required propertes '" + string.Join(", ", propertyValuesToGet) + "' must be part of configuration for either '" + logOutputText + "' in order to classify correct.");
                    }
                    configurationOk = false;
                }
            }

            // Any configuration problem falls back to the type, or to the instance when the type
            // is null; when both are null the result is null.
            if (!configurationOk)
            {
                return ifcType != null ? (IfcObjectDefinition)ifcType : ifcInstance;
            }

            // When the list is empty, All returns true and the type is preferred, falling back to
            // the instance when the type is null. This can only happen when the property list itself is empty.
            if (attrConfigs.All(a => a.Type == TdbImportComponentAttributeConfiguration.ConfigurationAttributeType.Type))
            {
                return ifcType != null ? (IfcObjectDefinition)ifcType : ifcInstance;
            }

            // Reached when the configured source is not Type; the instance is returned even when
            // it is null.
            return ifcInstance;
        }
    }
}
