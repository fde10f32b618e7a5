namespace Infrastructure.ORM.Attribute
{
    using Languages;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This represents a custom <see cref="AttributeDefinition"/> to be used on a custom db item with custom getters and setters
    /// </summary>
    /// <typeparam name="TDbItem">Type that these attribute definition applies to.</typeparam>
    public class CustomGetSetAttributeDefinition<TDbItem> : AttributeDefinition, IGetValueThroughDefinition, ISetValueThroughDefinition
        where TDbItem : DbParametricItem
    {
        /// <summary>
        /// You can initialize these attribute definitions like: <code>mPropertyName = new CustomGetSetAttributeDefinition&lt;ItemType&gt;(label, "ProperyName) { GetValueFunc = ..., SetValueAction = ... . }</code>
        public CustomGetSetAttributeDefinition(FormattableString labelFormat, FormattableString attributeGroupFormat, string stringId, AttributeType attributeType)
                : base(stringId)
        {
            // Not read only, so SetValue is expected; without a SetValueAction the write is
            // ignored.
            this.LabelFormat = labelFormat;
            this.AttributeGroupFormat = attributeGroupFormat;
            this.AttributeType = attributeType;
            this.IsReadOnly = false;
        }

        /// <summary>
        /// You can initialize these attribute definitions like: <code>mPropertyName = new CustomGetSetAttributeDefinition&lt;ItemType&gt;(label, "ProperyName) { GetValueFunc = ..., SetValueAction = ... . }</code>
        public CustomGetSetAttributeDefinition(FormattableString labelFormat, FormattableString attributeGroupFormat, string stringId)
                : this(labelFormat, attributeGroupFormat, stringId, new AttributeType(AttributeDataType.Text))
        {
        }

        /// <summary>
        /// Gets/sets the function to invoke to retrieve the value of this property for a given item.
        /// </summary>
        public Func<TDbItem, object?>? GetValueFunc { get; set; }

        /// <summary>
        /// Gets/sets the action to invoke to put a value to this property of a given item.
        /// </summary>
        public Action<TDbItem, object?>? SetValueAction { get; set; }

        /// <summary>The command that picks the value (given the row), where the value is not typed.</summary>
        public System.Windows.Input.ICommand? Command { get; set; }

        public Infrastructure.Property.Model.ControlType ControlType { get; set; }

        /// <summary>The member of the value that shows it.</summary>
        public string? DisplayMemberPath { get; set; }

        /// <inheritdoc />
        public object? GetValue(DbParametricItem forItem)
        {
            // Returns null both for an item of another type and when no getter is set.
            if (forItem is TDbItem item && this.GetValueFunc != null)
            {
                return this.GetValueFunc(item);
            }

            return null;
        }

        /// <inheritdoc />
        public bool IsLoaded(DbParametricItem forItem)
        {
            // Always reported as loaded, since the value is computed by the getter and never
            // fetched from the database.
            return true;
        }

        /// <inheritdoc />
        public void SetValue(object? value, DbParametricItem forItem)
        {
            // Items of another type are skipped without error.
            if (!(forItem is TDbItem item))
            {
                return;
            }

            this.SetValueAction?.Invoke(item, value);
        }

        /// <inheritdoc />
        public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
        {
            // Has no database columns, so nothing is selected or saved for it.
            return new List<DbAttributeDefinition>();
        }
    }
}
