using System.Collections.Generic;

namespace Infrastructure.Data
{
    /// <summary>
    /// The values of a statement's <c>:name</c> parameters, by name (without the colon).
    /// </summary>
    public interface IParamDictionary : IReadOnlyDictionary<string, object>
    {
    }
}
