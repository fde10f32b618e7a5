namespace Reports.Contracts.Internal
{
    /// <summary>
    /// Base of the DTOs that stand in the JSON as one plain string (see StringValueSerializer):
    /// the constructor sets Value through the virtual setter, so a derived class may keep more
    /// state in step with it.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public abstract class StringValueDtoBase<T> : IStringValueDto
    {
        protected StringValueDtoBase(string value)
        {
            Value = value;
        }

        public virtual string Value { get; protected set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
