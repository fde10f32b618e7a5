/*
 * Represents one saved pairing of an internal attribute id and label with an external attribute id
 * and label, with the direction stored as an integer. Resolved definitions are attached at
 * runtime. The ExternalAttributeDefinition setter copies the id and label into the saved fields,
 * and SetGaltenixAttributeDefinition stores the definition, id, label and a lookup that
 * GaltenixImportAttribute calls on demand. Clone wraps this element in a
 * RuntimeConfigurationElement that carries another definition and the same lookup.
 */
using System;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Import;
using Integration.Concepts.Syntax;
using Languages;

namespace Integration.Concepts.Configurations
{
    public class AttributeConfigurationElement : DbParametricItem, IAttributeConfigurationElement
    {
        private IExternalAttributeDefinition externalAttributeDef;

        private Func<IAttributeDefinition, Maybe<IImportAttribute>> getImportAttributeFunc;

        public int Id { get; set; }

        public int Configuration { get; set; }

        public string GaltenixAttributeId { get; set; }

        public string GaltenixAttributeLabel { get; set; }

        public AttributeConfigurationElementDirection Direction
        {
            // Direction is a cast view over DbDirection, which is the mapped column.
            get { return (AttributeConfigurationElementDirection)DbDirection; }
            set { DbDirection = (int)value; }
        }

        public int DbDirection { get; set; }

        public string ExternalAttributeId { get; set; }

        public string ExternalAttributeLabel { get; set; }

        public bool IsReadOnly { get; set; }

        public IAttributeDefinition GaltenixAttributeDefinition { get; private set; }

        /// <summary>
        /// Returns null when no lookup or definition has been set, or when the lookup gives
        /// Nothing.
        /// </summary>
        public IImportAttribute GaltenixImportAttribute =>
	        (getImportAttributeFunc != null && GaltenixAttributeDefinition != null
		        ? getImportAttributeFunc(GaltenixAttributeDefinition)
		        : Maybe<IImportAttribute>.Nothing)
		        .Else(() => null);


        public IExternalAttributeDefinition ExternalAttributeDefinition
        {
	        get
            {
                return externalAttributeDef;
            }

            set
            {
                if (value == null)
                {
                    // Null is rejected, so the saved id and label can never be cleared through
                    // this setter.
                    throw new InvalidOperationException(
                        $"The {nameof(AttributeConfigurationElement)}.{nameof(ExternalAttributeDefinition)} parameter should not be set to NULL.");
                }
                externalAttributeDef = value;
                ExternalAttributeId = externalAttributeDef.StringId;
                ExternalAttributeLabel = externalAttributeDef.Label;
            }
        }

        public bool ExternalSystemSupportsAttributeCreation { get; set; }

        /// <summary>
        /// Replaces the definition, lookup, id and label together; subclasses may override it.
        /// </summary>
        public virtual void SetGaltenixAttributeDefinition(IAttributeDefinition attributeDefinition, string attributeLabel, Func<IAttributeDefinition, Maybe<IImportAttribute>> getImportAttribute, string galtenixKeyId)
        {
            GaltenixAttributeDefinition = attributeDefinition;
            getImportAttributeFunc = getImportAttribute;
            GaltenixAttributeId = galtenixKeyId;
            GaltenixAttributeLabel = attributeLabel;
        }

        public override string ToString()
        {                        
            return $"{Language.Get("LANG_GALTENIX_ATTRIBUTE")}: '{GaltenixAttributeLabel}' {Language.Get("LANG_MODEL_PARAMETER")} {Direction}: '{ExternalAttributeLabel}'";
        }

        public IAttributeConfigurationElement Clone(IAttributeDefinition newDbAttribute)
        {
            return new RuntimeConfigurationElement(this, newDbAttribute, getImportAttributeFunc);
        }
    }
}
