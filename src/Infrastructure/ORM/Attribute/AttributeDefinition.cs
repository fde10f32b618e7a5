using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// The description of one attribute of an item: its ids, texts, type and whether it may be
    /// changed. Where its value is stored is up to the kind of definition.
    /// </summary>
    public abstract partial class AttributeDefinition : IAttributeDefinition
    {
        private static readonly FormattableString EmptyFormat = FormattableStringFactory.Create(string.Empty);

        private string publicId;

        protected AttributeDefinition(string stringId)
        {
            StringId = stringId;
            LabelFormat = EmptyFormat;
            LabelDescriptionFormat = EmptyFormat;
            AttributeGroupFormat = EmptyFormat;
            AttributeType = new AttributeType(AttributeDataType.Text);
            Precision = AttributeType.DefaultDecimalPrecision;
        }

        public string StringId { get; }

        /// <summary>
        /// The id shown outside the program (exports, interfaces); the string id unless overridden.
        /// </summary>
        public string PublicId => publicId ?? StringId;

        public FormattableString LabelFormat { get; set; }

        public string Label => LabelFormat?.ToString() ?? string.Empty;

        public FormattableString LabelDescriptionFormat { get; set; }

        public string LabelDescription => LabelDescriptionFormat?.ToString() ?? string.Empty;

        public FormattableString HelpTextFormat { get; set; }

        public FormattableString LongLabelFormat { get; set; }

        public FormattableString AttributeGroupFormat { get; set; }

        public AttributeType AttributeType { get; set; }

        public bool IsReadOnly { get; set; }

        public int NumberOfDigits { get; set; }

        public int Precision { get; set; }

        /// <summary>
        /// The label only makes sense together with its context (e.g. the related item's name).
        /// </summary>
        public bool RequiresContextInLabel { get; set; }

        /// <summary>
        /// The values the attribute may take, when it is a choice; null for a free value.
        /// </summary>
        public IList<object> ValueChoices { get; set; }

        /// <summary>
        /// Whether an empty choice is offered before the <see cref="ValueChoices"/>.
        /// </summary>
        public bool IncludeEmptyValueChoice { get; set; }

        public void OverridePublicId(string newPublicId)
        {
            publicId = newPublicId;
        }

        /// <summary>
        /// The database attributes that hold this attribute's value.
        /// </summary>
        public abstract IEnumerable<DbAttributeDefinition> ToDbAttributes();

        /// <summary>
        /// Whether the value may be assigned; read-only attributes and values outside the
        /// <see cref="ValueChoices"/> are refused.
        /// </summary>
        public virtual bool CanAssignData(object valueToAssign, out string errorMessage)
        {
            if (IsReadOnly)
            {
                errorMessage = $"'{StringId}' is read only.";
                return false;
            }

            if (ValueChoices != null && valueToAssign != null && !ValueChoices.Contains(valueToAssign))
            {
                errorMessage = $"'{valueToAssign}' is not a valid option for '{StringId}'.";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        public override string ToString() => StringId;
    }
}
