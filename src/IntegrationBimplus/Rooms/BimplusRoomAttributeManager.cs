/*
 * Supplies the Bimplus room attributes that configurations can map to. The list starts with nine
 * fixed definitions under the localized general group, followed by every room attribute the data
 * source reports. The remote read runs synchronously, so each call to
 * GetAllExternalAttributeDefinitions blocks on the data source. Creating attributes is not
 * supported, and configuration elements that don't resolve are only logged.
 */
using Infrastructure;
using Integration.Concepts;
using Integration.Bimplus.ExternalAttributes;
using Languages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure.Extensions;
using Infrastructure.Tasks;

namespace Integration.Bimplus.Rooms
{
    public sealed class BimplusRoomAttributeManager : IExternalAttributeManager
    {
        private readonly IBimplusDataSource dataSource;

        public BimplusRoomAttributeManager(IBimplusDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public bool SupportsAttributeCreation => false;

        /// <summary>
        /// The fixed definitions come first, and the result is materialized into a list so the
        /// remote read happens only once per call. Concat does no de-duplication, so an id reported
        /// by both sources appears twice.
        /// </summary>
        public IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions()
        {
            var generalGroupName = Language.Get("LANG_GENERAL_MARKS");

            IEnumerable<IExternalAttributeDefinition> fixedAttributes = GetFixedAttributes(generalGroupName);

            var bimplusAttributes = AsyncHelper.RunSync(() => ReadBimplusAttributesAsync());

            return fixedAttributes
                .Concat(bimplusAttributes)
                .AsList();
        }

        /// <summary>
        /// An iterator, so the definitions are created only when the sequence is enumerated.
        /// </summary>
        private IEnumerable<IExternalAttributeDefinition> GetFixedAttributes(FormattableString generalGroupName)
        {
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.Id, Language.Get("LANG_ID"), generalGroupName, true);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.Name, Language.Get("LANG_NAME"), generalGroupName, false);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.Description, Language.Get("LANG_DESCRIPTION"), generalGroupName, false);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.ElementTypeId, "Element type Id", generalGroupName, true);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.LayerId, "Layer id", generalGroupName, true);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.Type, "Type", generalGroupName, true);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.DivisionId, "Division Id", generalGroupName, true);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.State, "State", generalGroupName, true);
            yield return ExternalAttributeConverter.CreateFixedAttributeDefinition(BimPlusRoomAttributeIds.IfcId, "Ifc Id", generalGroupName, true);
        }

        /// <summary>
        /// Returns only the definitions and drops the dictionary keys.
        /// </summary>
        private async Task<IEnumerable<IExternalAttributeDefinition>> ReadBimplusAttributesAsync()
        {
            var dict = await dataSource.GetAllRoomAttributesAsync();

            return dict.Values;
        }

        /// <summary>
        /// Logs the label and id without throwing, so processing continues past the unsupported
        /// element.
        /// </summary>
        public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element)
        {
            GaltenixLogger.LogError<BimplusRoomAttributeManager>("Element {0} ({1}) not supported", new object[] { element.ExternalAttributeLabel, element.ExternalAttributeId });
        }
    }
}
