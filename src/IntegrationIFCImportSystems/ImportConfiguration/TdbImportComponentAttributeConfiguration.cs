/*
 * Wraps one stored mapping from an IFC attribute to a Tdb attribute as a bindable object.
 * IfcAttribute and TdbAttribute read and write straight through to the held dto and raise
 * notifications. Type translates the dto's "instance"/"type" text to and from an enum. Deletion is
 * only a flag until Save runs, which then deletes, skips or saves through the injected persister.
 * Clone builds a fresh dto for another component configuration but hands on the same persister.
 */
using Frontend.Infrastructure.Notification;
using Integration.IFCImport.Systems.ImportConfiguration.Domain;
using Infrastructure.ORM.Persistence;

namespace Integration.IFCImport.Systems.ImportConfiguration
{
    public class TdbImportComponentAttributeConfiguration : ObservableObject
    {
        /// <summary>
        /// All mapped values live in this dto and the wrapper keeps no copy of them, so HasChanged
        /// and Save see every property write at once.
        /// </summary>
        private readonly TdbIfcImportComponentAttributeConfiguration dto;

        private readonly IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> persister;

        public TdbImportComponentAttributeConfiguration(TdbIfcImportComponentAttributeConfiguration dto, TdbImportComponentConfiguration ComponentConfiguration, IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> persister)
        {
            this.dto = dto;
            this.ComponentConfiguration = ComponentConfiguration;
            this.persister = persister;
        }

        public string IfcAttribute
        {
            get
            {
                return dto.IfcAttribute;
            }
            set
            {
                dto.IfcAttribute = value;
                // Notify runs after the dto is updated, so a listener reading the property gets
                // the new value.
                Notify("IfcAttribute");
            }
        }

        public string TdbAttribute
        {
            get
            {
                return dto.TdbAttribute;
            }
            set
            {
                dto.TdbAttribute = value;
                Notify("TdbAttribute");
            }
        }

        //instance or type
        public ConfigurationAttributeType Type
        {
            get
            {
                // Matching is case-sensitive, so "Instance", any other text or a null dto.Type
                // falls through to Unknown.
                switch (dto.Type)
                {
                    case "instance":
                        return ConfigurationAttributeType.Instance;
                    case "type":
                        return ConfigurationAttributeType.Type;
                }
                return ConfigurationAttributeType.Unknown;
            }
            set
            {
                // Unknown matches neither case, so assigning it leaves dto.Type as it was.
                switch (value)
                {
                    case ConfigurationAttributeType.Instance:
                        dto.Type = "instance";
                        break;
                    case ConfigurationAttributeType.Type:
                        dto.Type = "type";
                        break;
                }
            }
        }

        internal TdbImportComponentConfiguration ComponentConfiguration
        {
            get;
            private set;
        }

        public bool HasChanged
        {
            get
            {
                // Comes from the dto's own modification flag, not from the notifications raised
                // here.
                return dto.IsModified;
            }
        }

        public bool IsDeleted
        {
            get;
            internal set;
        }

        /// <summary>
        /// Duplicates the current configuration
        /// </summary>
        /// <param name="toComponentConfigDto">The component configuration dto or null</param>
        /// <param name="toComponentConfig">The component configuration the copy belongs to.</param>
        public TdbImportComponentAttributeConfiguration Clone(TdbIfcImportComponentConfiguration toComponentConfigDto, TdbImportComponentConfiguration toComponentConfig)
        {
            // Only Type, IfcAttribute and TdbAttribute are copied. The copy has its own dto and
            // its IsDeleted starts false. toComponentConfigDto is assigned as given, even when
            // null.
            var clonedDto = new TdbIfcImportComponentAttributeConfiguration {
                Type = dto.Type,
                IfcAttribute = dto.IfcAttribute,
                TdbAttribute = dto.TdbAttribute,
                ComponentConfiguration = toComponentConfigDto
            };
            return new TdbImportComponentAttributeConfiguration(clonedDto, toComponentConfig, persister);
        }

        public bool Save()
        {
            // A deleted entry whose dto was never stored needs no persister call and reports
            // success. Otherwise the result of Delete is returned. When the entry is deleted, Save
            // is never called.
            if (IsDeleted)
            {
                return dto.IsNew || persister.Delete(dto);
            }
            return persister.Save(dto);
        }

        public enum ConfigurationAttributeType
        {
            Unknown,
            Instance,
            Type
        }
    }
}
