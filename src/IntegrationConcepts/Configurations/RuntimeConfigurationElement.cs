using System;
using Infrastructure.ORM;
using Integration.Concepts.Import;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// A copy of a stored element that works on another database attribute for one run (e.g. a
    /// merged configuration); it is never saved.
    /// </summary>
    public class RuntimeConfigurationElement : IAttributeConfigurationElement
    {
        private readonly Func<IAttributeDefinition, Maybe<IImportAttribute>> getImportAttribute;

        public RuntimeConfigurationElement(IAttributeConfigurationElement original, IAttributeDefinition galtenixAttributeDefinition, Func<IAttributeDefinition, Maybe<IImportAttribute>> getImportAttribute)
        {
            this.getImportAttribute = getImportAttribute;
            Id = original.Id;
            Configuration = original.Configuration;
            GaltenixAttributeId = galtenixAttributeDefinition?.StringId ?? original.GaltenixAttributeId;
            GaltenixAttributeLabel = galtenixAttributeDefinition?.Label ?? original.GaltenixAttributeLabel;
            Direction = original.Direction;
            ExternalAttributeId = original.ExternalAttributeId;
            ExternalAttributeLabel = original.ExternalAttributeLabel;
            IsReadOnly = original.IsReadOnly;
            GaltenixAttributeDefinition = galtenixAttributeDefinition;
            ExternalAttributeDefinition = original.ExternalAttributeDefinition;
            ExternalSystemSupportsAttributeCreation = original.ExternalSystemSupportsAttributeCreation;
        }

        public int Id { get; }

        public int Configuration { get; set; }

        public string GaltenixAttributeId { get; }

        public string GaltenixAttributeLabel { get; }

        public AttributeConfigurationElementDirection Direction { get; set; }

        public string ExternalAttributeId { get; }

        public string ExternalAttributeLabel { get; }

        public bool IsReadOnly { get; }

        public IAttributeDefinition GaltenixAttributeDefinition { get; }

        public IImportAttribute GaltenixImportAttribute =>
            (getImportAttribute != null && GaltenixAttributeDefinition != null
                ? getImportAttribute(GaltenixAttributeDefinition)
                : Maybe<IImportAttribute>.Nothing)
            .Else(() => null);

        public IExternalAttributeDefinition ExternalAttributeDefinition { get; set; }

        public bool ExternalSystemSupportsAttributeCreation { get; set; }

        public IAttributeConfigurationElement Clone(IAttributeDefinition newDbAttribute)
        {
            return new RuntimeConfigurationElement(this, newDbAttribute, getImportAttribute);
        }
    }
}
